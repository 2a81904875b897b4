/*
 * Button whose Source property is mirrored into Button.ImageSource, and whose XLabs
 * ImageOrientation is turned into a Xamarin ButtonContentLayout position.
 */
using XLabs.Enums;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Button showing an image beside its text, placed by Orientation.
    /// </summary>
    public class MiracleImageButton : MiracleButton
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create("Source", typeof(ImageSource), typeof(MiracleImageButton), null,
                propertyChanged: (bindable, oldValue, newValue) => ((Button)bindable).ImageSource = (ImageSource)newValue);

        /// <summary>
        /// Backs Orientation. ContentLayout keeps the Button's own layout until the setter runs for
        /// the first time.
        /// </summary>
        private ImageOrientation orientation;

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public int ImageWidthRequest { get; set; }

        public int ImageHeightRequest { get; set; }

        public ImageOrientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                // Top, Right and Bottom map directly; any other orientation places the image on
                // the left.
                var position = value == ImageOrientation.ImageOnTop ? ButtonContentLayout.ImagePosition.Top
                    : value == ImageOrientation.ImageToRight ? ButtonContentLayout.ImagePosition.Right
                    : value == ImageOrientation.ImageOnBottom ? ButtonContentLayout.ImagePosition.Bottom
                    : ButtonContentLayout.ImagePosition.Left;
                // A new layout is built with the current spacing, so only the image position
                // changes.
                ContentLayout = new ButtonContentLayout(position, ContentLayout.Spacing);
            }
        }
    }
}
