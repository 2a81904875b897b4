/*
 * Builds the row template for the push notification list: an icon, a title-over-message column and
 * a remove button in one horizontal row, with a thin separator under it. Each shown value is bound
 * by property name to the cell's binding context, which PushNotificationPage supplies as a
 * PushNotificationView for each row. So the row shows that wrapper's title, message, icon, title
 * color and background, and the remove button runs its Cancel command. The constructor only builds
 * and binds views and keeps no state of its own.
 */
using BraraTor.UI.Controls;
using BraraTor.UI.Controls.Base;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// push notification view cell
    /// </summary>
    public class MiraclePushNotificationCell : MiracleViewCell
    {

        /// <summary>
        /// Sizes and colors are copied into locals once, when the cell is created; later changes to
        /// the values they were read from do not reach cells already built.
        /// </summary>
        public MiraclePushNotificationCell()
        {
            var lblTitleSize = 18;
            var lblDetailsSize = 14;
            var lblDetailsColor = T.AccentColor;
            var lblTitleColor = T.NormalTextColor;
            var lblSecondaryColor = T.LightTextColor;

            // EndAndExpand keeps the separator at the bottom of the outer vertical stack, under
            // the content row.
            var seperatorBottom = new MiracleSeparator()
            {
                Color = T.SeparatorColor,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Thickness = 1,
                SpacingBefore = 0,
                SpacingAfter = 0,
            };
            #region Icon            

            // Fixed 36 by 36 box; its source comes only from the Icon binding set at the end of
            // the constructor.
            var icon = new Xamarin.Forms.Image()
            {
                WidthRequest = 36,
                HeightRequest = 36,
            };
            var imageStackLayout = new StackLayout
            {
                Padding = new Thickness(10, 10, 5, 5),
                Children =
                {
                    icon
                },
            };

            #endregion

            #region Title and message
            // The placeholder text and the TextColor given here are replaced once a binding
            // context is attached, because both Text and TextColor are bound below, to Title and
            // TitleColor.
            var title = new MiracleLabel
            {
                Text = "lblTitle",
                Font = FontManager.FontByDevice(lblTitleSize, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = lblDetailsColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
          

            // Only Text is bound on the message, so its color stays the one set here for every
            // row.
            var message = new MiracleLabel
            {
                Text = "lblMessage",
                Font = FontManager.FontByDevice(lblDetailsSize, T.DefaultFontName),
                FontTypeFace = T.DefaultFontName,
                TextColor = lblTitleColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order: iOS
            // and Windows Phone load the file from the Images folder, while Android uses the bare
            // resource name.
            var rightImage = new MiracleImage()
            {
                Aspect = Aspect.AspectFit,
                Source = Device.OnPlatform(ImageSource.FromFile("Images/icon_rightArrow.png"),
                                        ImageSource.FromFile("icon_rightArrow"),
                                         ImageSource.FromFile("Images/icon_rightArrow.png")),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 25
            };

            // The button has no click handler of its own; its Command is bound to the row's
            // Cancel, and StyleId and AutomationId give it a fixed id.
            var buttonRemove = new MiracleButton()
            {
                BackgroundImageSource = Device.OnPlatform(ImageSource.FromFile("Images/trash_pending.png"),
                                                         ImageSource.FromFile("trash_pending"),
                                                           ImageSource.FromFile("Images/trash_pending.png")),
                HeightRequest = 32,
                WidthRequest = 32,
                StyleId = "buttonRemoveId",
                AutomationId = "buttonRemoveId",
            };
            #endregion

            var buttonStackLayout = new StackLayout()
            {
                Padding = new Thickness(10, 10, 5, 5),
                Children =
                {
                  buttonRemove
                },

            };

            // Title sits above message with 2 units between them, filling the width left between
            // icon and button.
            var titleLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 2,
                Children =
                {
                    title,
                    message
                }
            };

            // Horizontal order is icon, text column, remove button; the text column's
            // FillAndExpand pushes the button toward the right edge.
            var innerStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(1, 0, 1, 0),
                Spacing = 10,
                Children =
                {
                        imageStackLayout,
                        titleLayout,
                        buttonStackLayout
                }
            };

            // This outer stack is the view whose background is bound below, so the bound color
            // fills the whole row behind the content and the separator.
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                Children =
                {
                    innerStackLayout,
                    seperatorBottom
                },
            };

            this.View = stackLayout;
          
            // Binding paths are plain strings matched against the row object's property names;
            // renaming Title, Message, Icon, TitleColor, CellBackgroundColor or Cancel on the
            // wrapper leaves these bindings empty without any error.
            title.SetBinding(Label.TextProperty, "Title");
            message.SetBinding(Label.TextProperty, "Message");
          
            icon.SetBinding(Image.SourceProperty, "Icon");
            title.SetBinding(Label.TextColorProperty, "TitleColor");            
            this.View.SetBinding(VisualElement.BackgroundColorProperty, "CellBackgroundColor");
            // Tapping the trash button executes the bound Cancel command, which raises the
            // wrapper's remove event that the page handles.
            buttonRemove.SetBinding(Button.CommandProperty, "Cancel");
        }
    }
}
