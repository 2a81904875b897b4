/*
 * Extends NavigationPage so that each page popped off the stack is passed to DisposePage and
 * followed by a forced garbage collection. Both constructors attach the push and pop handlers; the
 * second also sets the bar background and text colors first. Dispose passes every page still on
 * the navigation stack to DisposePage.
 */
using BraraTor.UI.Theme;
using BraraTor.UI.Utils;
using System;

using Xamarin.Forms;

namespace BraraTor.UI.Pages.Base
{
    public class MiracleNavigationPage : NavigationPage, IDisposable
    {
        public AppTheme T { get { return AppTheme.Current; } }

        public MiracleNavigationPage() : base()
        {
            BindEvents();
        }

        public MiracleNavigationPage(Page page, Color navBarColor, Color navBarFrontColor) : base(page)
        {
            this.BarBackgroundColor = navBarColor;
            this.BarTextColor = navBarFrontColor;

            BindEvents();
        }


        private void BindEvents()
        {
            Pushed += MiracleNavigationPage_Pushed;
            Popped += MiracleNavigationPage_Popped;
        }

        /// <summary>
        /// Because this handler is virtual, an override that does not call the base version skips
        /// the disposal and collection.
        /// </summary>
        public virtual void MiracleNavigationPage_Popped(object sender, NavigationEventArgs e)
        {
            this.DisposePage(e.Page);
            GC.Collect();
        }

        public virtual void MiracleNavigationPage_Pushed(object sender, NavigationEventArgs e)
        {
        }

        public BindableProperty GetBindableProperty(string property)
        {
            return null;
        }

        public void Dispose()
        {
            foreach (var page in this.Navigation.NavigationStack)
            {
                this.DisposePage(page);
            }
        }
    }
}
