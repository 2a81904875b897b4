// Stands in for Rg.Plugins.Popup: a popup page is a page on the modal stack of the current application's main page.
// Nothing is animated here, so the animation is only taken.
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Pages.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public PopupPage(MovingAnimation animation)
        {
        }
    }
}

namespace Rg.Plugins.Popup.Pages.Animations
{
    public class MovingAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        // removes the popup when it is the top page of the modal stack
        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            var navigation = Application.Current.MainPage.Navigation;
            if (navigation.ModalStack.LastOrDefault() != page)
            {
                return Task.FromException(new InvalidOperationException("The popup is not the top page of the modal stack"));
            }
            return navigation.PopModalAsync(animate);
        }
    }
}
