/*
 * Android renderer for the MiraclePicker control. When attached to an element, it turns off typing
 * suggestions on the native text field and applies text and hint colour, background colour,
 * selection and insertion menu callbacks, and font. Afterwards it reapplies only colour or font
 * when those properties change. SetTextColor and SetFont both write to the native Control, so they
 * are reached only after the null checks in the two event handlers.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using BraraTor.Droid.UI.Renderers;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DroidColor = Android.Graphics.Color;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(MiraclePicker), typeof(MiraclePickerRenderer))]
namespace BraraTor.Droid.UI.Renderers
{
    public class MiraclePickerRenderer : PickerRenderer
    {
        public MiraclePickerRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Runs each time the renderer is attached to a picker. The base call must come first
        /// because it creates Control, which every step below writes to.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            if (Control != null && Element != null)
            {
                // SetTextColor and SetFont read this value without a null check, so the element is
                // expected to be a MiraclePicker rather than a plain Picker.
                var pickerView = Element as MiraclePicker;
                Control.InputType = InputTypes.TextFlagNoSuggestions;
                SetTextColor(pickerView);

                if (e.NewElement != null)
                {
                    // A background of Color.Default leaves the native field's own background in
                    // place.
                    if (e.NewElement.BackgroundColor != Xamarin.Forms.Color.Default)
                    {
                        Control.SetBackgroundColor(e.NewElement.BackgroundColor.ToAndroid());
                    }
                }

                if (Control != null)
                {
                    // Installs the callback classes from the Support namespace for the text
                    // selection menu. The insertion menu callback is set only on API level 23 and
                    // above, where the platform offers that property.
                    Control.CustomSelectionActionModeCallback = new Support.CustomSelectionActionModeCallback();
                    if ((int)Build.VERSION.SdkInt >= 23) //M
                    {
                        Control.CustomInsertionActionModeCallback = new Support.CustomInsertionActionModeCallback();
                    }
                }

                this.SetFont(pickerView);
            }
        }

        /// <summary>
        /// Black is set first so that a Color.Default TextColor still ends with a defined colour.
        /// Any other TextColor then replaces it for both the text and the hint.
        /// </summary>
        void SetTextColor(MiraclePicker view)
        {
            Control.SetTextColor(DroidColor.Black);
            Control.SetHintTextColor(DroidColor.Black);

            if (view.TextColor != Color.Default)
            {
                var color = view.TextColor;
                Control.SetTextColor(color.ToAndroid());

                Control.SetHintTextColor(color.ToAndroid());
            }
        }

        /// <summary>
        /// Does nothing for Font.Default. Otherwise it applies the scaled size and typeface, then
        /// Bold or Italic rebuilds the typeface from the family name. When both flags are set, Bold
        /// wins because it is tested first.
        /// </summary>
        private void SetFont(MiraclePicker view)
        {
            if (view.Font != Font.Default)
            {
                Control.TextSize = (float)view.Font.ToScaledPixel();
                Control.Typeface = view.Font.ToExtendedTypeface(Context);
                if (view.Font.FontAttributes.HasFlag(FontAttributes.Bold))
                {
                    Control.Typeface = Typeface.Create(view.Font.FontFamily, TypefaceStyle.Bold);
                }
                else if (view.Font.FontAttributes.HasFlag(FontAttributes.Italic))
                {
                    Control.Typeface = Typeface.Create(view.Font.FontFamily, TypefaceStyle.Italic);
                }
            }
        }

        /// <summary>
        /// Only TextColor and Font changes are handled here. The direct cast assumes the element is
        /// a MiraclePicker.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control != null && Element != null)
            {
                var pickerView = (MiraclePicker)Element;

                if (e.PropertyName == Picker.TextColorProperty.PropertyName)
                {
                    this.SetTextColor(pickerView);
                }
                if (e.PropertyName == MiraclePicker.FontProperty.PropertyName)
                {
                    this.SetFont(pickerView);
                }
            }
        }
    }
}
