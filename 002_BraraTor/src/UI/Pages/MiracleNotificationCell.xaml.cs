/*
 * Builds a list row for a notification: an icon, a bold title stacked over a message, a remove
 * button and a thin separator line underneath. All content comes from bindings on the cell's
 * binding context, which must expose Title, TitleColor, Message, Icon, Cancel and
 * CellBackgroundColor. The layouts nest from the inside out. The title and message stack sits
 * inside a horizontal row between the icon and the button. That row and the separator stack
 * vertically to form the cell's View. Bindings are attached only after View is assigned, because
 * the last binding targets View itself.
 */
using Xamarin.Forms;
using BraraTor.UI.Controls;
using BraraTor.UI.Controls.Base;
using BraraTor.UI.Utils;
using BraraTor.Data;
using XLabs.Ioc;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// Represents a notification cell
    /// </summary>
    public class MiracleNotificationCell : MiracleViewCell
    {
        #region Public Methods

        ///<summary>
        ///Creates a new instance of MiracleNotificationCell
        ///</summary>
        public MiracleNotificationCell()
        {
            //create labels
            const int titleFontSize = 18;
            // Both sizes go through FontManager.FontByDevice, so the rendered size may be scaled
            // per device rather than used as raw points.
            const int messageFontSize = 14;


            // Title colour at construction; the TitleColor binding further down replaces it once a
            // binding context supplies a value.
            Color titleColor = MiracleColor.AccentColor;
            Color messageColor = MiracleColor.NormalTextColor;
            Color seperatorColor = MiracleColor.LightTextColor;

            // EndAndExpand pushes the one-unit line to the bottom of the cell, below the content
            // row.
            MiracleSeparator s = new MiracleSeparator
            {
                Color = MiracleColor.SeparatorColor,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Thickness = 1,
                SpacingBefore = 0,
                SpacingAfter = 0
            };

            // Fixed 36x36 slot for the bound Icon, so rows line up even when icons differ in size.
            var image = new Image
            {
                WidthRequest = 36,
                HeightRequest = 36
            };
            // The image is wrapped in its own layout so that padding can be applied around it.
            StackLayout imageLayout = new StackLayout
            {
                Children = { image },
                Padding = new Thickness(10, 10, 5, 5)
            };

            // Bold font face for the title, to set it apart from the regular-weight message below
            // it.
            var titleLabel = new MiracleLabel
            {
                Text = "lblTitle",
                Font = FontManager.FontByDevice(titleFontSize, MiracleColor.DefaultBoldFontName),
                FontTypeFace = MiracleColor.DefaultBoldFontName,
                TextColor = titleColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            MiracleLabel messageLabel = new MiracleLabel
            {
                Text = "lblMessage",
                Font = FontManager.FontByDevice(messageFontSize, MiracleColor.DefaultFontName),
                FontTypeFace = MiracleColor.DefaultFontName,
                TextColor = messageColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order; the
            // Android entry is a resource name with no folder or extension.
            MiracleImage arrow = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                Source = Device.OnPlatform(ImageSource.FromFile("Images/icon_rightArrow.png"),
                            ImageSource.FromFile("icon_rightArrow"),
                            ImageSource.FromFile("Images/icon_rightArrow.png")),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 25
            };

            // The button shows its icon as a background image instead of text, and StyleId and
            // AutomationId give UI tests a stable handle on it.
            MiracleButton removebutton = new MiracleButton
            {
                BackgroundImageSource = Device.OnPlatform(ImageSource.FromFile("Images/trash_pending.png"),
                        ImageSource.FromFile("trash_pending"),
                        ImageSource.FromFile("Images/trash_pending.png")),
                HeightRequest = 32,
                WidthRequest = 32,
                StyleId = "buttonRemoveId",
                AutomationId = "buttonRemoveId",
            };

            // The same padding as the icon wrapper, so both ends of the row are spaced alike.
            StackLayout removebuttonLayout = new StackLayout
            {
                Children = { removebutton },
                Padding = new Thickness(10, 10, 5, 5)
            };

            // Vertical stack with the title directly above the message, 2 units apart.
            MiracleStackLayout MessageStackLayout = new MiracleStackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 2
            };
            // The order in which the labels are added sets their top-to-bottom order.
            MessageStackLayout.Children.Add(titleLabel);
            MessageStackLayout.Children.Add(messageLabel);

            // Icon, text and remove button sit left to right; FillAndExpand on the text stack lets
            // it take the width the two fixed-size ends leave free.
            StackLayout MessageLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(1, 0, 1, 0),
                Spacing = 10,
                Children = { imageLayout, MessageStackLayout, removebuttonLayout }
            };


            // The content row and the separator stacked vertically form the whole cell.
            StackLayout dataLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                Children = { MessageLayout, s }
            };

            // This must come before the bindings, since the background binding below is set on
            // View.
            View = dataLayout;

            //Prepare bindings
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            // Binding the colour lets each row choose its own title colour.
            titleLabel.SetBinding(Label.TextColorProperty, new Binding("TitleColor"));
            messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));
            // The bound Icon value is used as an ImageSource.
            image.SetBinding(Image.SourceProperty, new Binding("Icon"));
            // The delete button acts through the row's Cancel command.
            removebutton.SetBinding(Button.CommandProperty, new Binding("Cancel"));
            // The background is bound on the outer layout, so it covers the whole cell, separator
            // included.
            View.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CellBackgroundColor"));

        }
        #endregion
    }
}
