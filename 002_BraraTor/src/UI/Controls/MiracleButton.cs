using System;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Button with a background image, its own typeface and text alignment, which a trigger can
    /// click.
    /// </summary>
    public class MiracleButton : Button, IMiracleBindableObject, IClickableControl
    {
        public static readonly BindableProperty BackgroundImageSourceProperty =
            BindableProperty.Create("BackgroundImageSource", typeof(ImageSource), typeof(MiracleButton), null);

        public static readonly BindableProperty FontTypeFaceProperty =
            BindableProperty.Create("FontTypeFace", typeof(string), typeof(MiracleButton), null);

        public ImageSource BackgroundImageSource
        {
            get { return (ImageSource)GetValue(BackgroundImageSourceProperty); }
            set { SetValue(BackgroundImageSourceProperty, value); }
        }

        public string FontTypeFace
        {
            get { return (string)GetValue(FontTypeFaceProperty); }
            set { SetValue(FontTypeFaceProperty, value); }
        }

        public TextAlignment XAlign { get; set; } = TextAlignment.Center;

        public TextAlignment YAlign { get; set; } = TextAlignment.Center;

        /// <summary>
        /// Raised by PerformClick; the platform renderer answers it with a native click.
        /// </summary>
        public event EventHandler PerfomClickEvent;

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "Text");
        }

        /// <summary>
        /// Clicks the button through its renderer, or directly when no renderer listens.
        /// </summary>
        public void PerformClick()
        {
            if (PerfomClickEvent != null)
            {
                PerfomClickEvent(this, EventArgs.Empty);
            }
            else if (IsEnabled)
            {
                ((IButtonController)this).SendClicked();
            }
        }
    }
}
