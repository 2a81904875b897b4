/*
 * Renders MiracleDatePicker on Android. On attach it copies the background colour, text colour and
 * font onto the native control and writes the date text. A minimum date is shown as blank text,
 * and focusing the picker replaces it with the current date. OnElementPropertyChanged reapplies
 * single properties, and after a date or width change SetWidth may enlarge WidthRequest. SetWidth
 * uses a Forms-to-native width ratio that is cached the first time the control has text and a
 * laid-out width.
 */
using System;
using System.ComponentModel;
using Android.Graphics;
using Android.Widget;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MiracleDatePicker), typeof(BraraTor.Droid.UI.Renderers.MiracleDatePickerRenderer))]
namespace BraraTor.Droid.UI.Renderers {
    public class MiracleDatePickerRenderer : DatePickerRenderer {
        /// <summary>
        /// Ratio of Forms width to native pixel width; 0 means not yet computed. It is set once,
        /// e.g. view.Width 100 over Control.Width 300 gives about 0.333.
        /// </summary>
        double factor = 0;
        /// <summary>
        /// Fallback width in Forms units, requested when the picker is empty and narrower than
        /// this.
        /// </summary>
        double minWidth = 50;

        public MiracleDatePickerRenderer (Android.Content.Context context) : base (context) {
        }

        protected override void OnElementChanged (ElementChangedEventArgs<DatePicker> e) {
            base.OnElementChanged (e);


            if (Control != null && Element != null) {
                MiracleDatePicker view = (MiracleDatePicker)Element;

                if (view.BackgroundColor != Xamarin.Forms.Color.Default) {
                    Control.SetBackgroundColor (view.BackgroundColor.ToAndroid ());
                }

                // Text colour is applied at attach only while enabled; a later ForegroundColor
                // change is applied regardless of IsEnabled.
                if (view.ForegroundColor != Xamarin.Forms.Color.Default && view.IsEnabled) {
                    Control.SetTextColor (view.ForegroundColor.ToAndroid ());
                }

                // Focus is what turns an unset (minimum) date into today's date.
                Element.Focused += View_Focused;
                SetDateValue ();
                SetFont (view);
            }

            // Unhooks the focus handler from the element being replaced.
            if (e.OldElement != null) {
                ((MiracleDatePicker)e.OldElement).Focused -= View_Focused;
            }
        }

        void SetDateValue () {
            MiracleDatePicker view = (MiracleDatePicker)Element;

            // A minimum date means "no date chosen", so the control shows empty text instead of
            // that formatted date.
            if (DateTimeExtension.IsMinDate (view.Date)) {
                Control.Text = "";
                return;
            }

            Control.Text = view.Date.ToString (Element.Format);
        }

        void View_Focused (object sender, FocusEventArgs e) {
            MiracleDatePicker myTxt = Element as MiracleDatePicker;
            // When unset, Date becomes now and ValueProperty is given the same value, so both
            // properties agree; otherwise Date is reassigned its current value.
            if (DateTimeExtension.IsMinDate (myTxt.Date)) {
                Element.Date = DateTime.Now;
                Element.SetValue (MiracleDatePicker.ValueProperty, Element.Date);
                return;
            }
            Element.Date = myTxt.Date;

        }

        private void SetFont (MiracleDatePicker view) {
            if (view.Font != Xamarin.Forms.Font.Default) {


                Control.TextSize = view.Font.ToScaledPixel ();
                // The typeface from ToExtendedTypeface is replaced below when Bold or Italic is
                // set.
                Control.Typeface = view.Font.ToExtendedTypeface (Context);

                // Bold is checked first and returns, so Bold plus Italic yields bold only.
                if (view.Font.FontAttributes.HasFlag (FontAttributes.Bold)) {
                    Control.Typeface = Typeface.Create (view.Font.FontFamily, TypefaceStyle.Bold);
                    return;
                }

                if (view.Font.FontAttributes.HasFlag (FontAttributes.Italic)) {
                    Control.Typeface = Typeface.Create (view.Font.FontFamily, TypefaceStyle.Italic);
                }
            }
        }

        protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e) {
            base.OnElementPropertyChanged (sender, e);

            if (Control != null && Element != null) {
                MiracleDatePicker view = (MiracleDatePicker)Element;

                if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName) {
                    Control.SetBackgroundColor (view.BackgroundColor.ToAndroid ());
                }

                if (e.PropertyName == MiracleDatePicker.ForegroundColorProperty.PropertyName) {
                    Control.SetTextColor (view.ForegroundColor.ToAndroid ());
                }

                if (e.PropertyName == MiracleDatePicker.FontProperty.PropertyName) {
                    SetFont (view);
                }

                if (e.PropertyName == VisualElement.WidthProperty.PropertyName) {
                    SetWidth ();
                }

                // Date and CustomDate changes both rewrite the text first, so SetWidth measures
                // the new text.
                if (e.PropertyName == DatePicker.DateProperty.PropertyName) {
                    SetDateValue ();
                    SetWidth ();
                }

                if (e.PropertyName == MiracleDatePicker.CustomDateProperty.PropertyName) {
                    SetDateValue ();
                    SetWidth ();
                }
            }
        }

        void SetWidth () {
            MiracleDatePicker view = (MiracleDatePicker)Element;

            // Only with text and a laid-out control can the ratio be taken. Example: factor 0.333
            // and a natural width of 240 px give 80; if view.Width is exactly 50 (minWidth) the
            // request becomes 80.
            if (!String.IsNullOrEmpty (Control.Text) && Control.Width > 0) {
                if (factor == 0) {
                    factor = view.Width / Control.Width;
                }
                // MeasureSpec 0 is unspecified mode, so MeasuredWidth is the natural width of the
                // current text.
                Control.Measure (0, 0);
                double measuredWidth = Control.MeasuredWidth * factor;
                if (view.Width <= measuredWidth && view.Width == minWidth) {
                    view.WidthRequest = measuredWidth;
                }
            } else if (view.Width < minWidth && view.WidthRequest <= 0) {
                view.WidthRequest = minWidth;
            }
        }
    }
}
