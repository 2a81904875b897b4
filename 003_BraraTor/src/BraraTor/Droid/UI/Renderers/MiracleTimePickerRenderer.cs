/*
 * Android renderer for a time picker control that may hold no time at all. When it has none, the
 * native field shows empty text. When it is first focused, the control's custom time property is
 * set to zero, which starts the picker at midnight. OnElementChanged applies the colors, font and
 * text and subscribes to Focused. OnElementPropertyChanged reapplies each of these when its
 * bindable property changes, and the Time and CustomTime changes both feed SetTimeValue.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Java.Util;
using BraraTor.UI.Controls;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using App = Xamarin.Forms.Application;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(MiracleTimePicker), typeof(BraraTor.Droid.UI.Renderers.MiracleTimePickerRenderer))]
namespace BraraTor.Droid.UI.Renderers
{
    public class MiracleTimePickerRenderer : TimePickerRenderer
    {
        public MiracleTimePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
        {
            base.OnElementChanged(e);

            // The cast assumes the element is a MiracleTimePicker, which the ExportRenderer
            // attribute above registers this renderer for.
            MiracleTimePicker element = (MiracleTimePicker)this.Element;

            if (e.NewElement != null)
            {

                // Color.Default is left alone so the native background stays in place.
                if (element.BackgroundColor != Color.Default)
                {
                    Control.SetBackgroundColor(element.BackgroundColor.ToAndroid());
                }

                if (element.ForegroundColor != Color.Default)
                {
                    // On attach, text color is applied only when the picker is enabled; the
                    // property-change path below sets it without checking IsEnabled.
                    if(element.IsEnabled)
                        Control.SetTextColor(element.ForegroundColor.ToAndroid());
                }

				SetTimeValue();
				SetFont(element);
                // Paired with the unsubscribe in the else branch, so a replaced element does not
                // keep calling into this renderer.
                element.Focused += View_Focused;
            }
            else
            {
                if (e.OldElement != null)
                {
                    e.OldElement.Focused -= View_Focused;
                }
            }

        }
        private void View_Focused(object sender, FocusEventArgs e)
        {
            MiracleTimePicker element = (MiracleTimePicker)this.Element;
            // Seeding CustomTimeProperty with TimeSpan.Zero raises a property change, and
            // OnElementPropertyChanged then calls SetTimeValue to show the text.
            if (!element.Time.HasValue)
            {
                element.SetValue(MiracleTimePicker.CustomTimeProperty, TimeSpan.Zero);
            }
        }
        private void SetTimeValue()
        {
            MiracleTimePicker element = (MiracleTimePicker)this.Element;
            if (!element.Time.HasValue)
            {
                Control.Text = "";
                return;
            }

            // Today's date is combined with the time so DateTime.ToString can apply
            // Element.Format, e.g. 14:05:00 with "HH:mm" gives "14:05"; any Days part of the
            // TimeSpan is dropped.
            Control.Text = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day, element.Time.Value.Hours, element.Time.Value.Minutes, element.Time.Value.Seconds).ToString(Element.Format);
        }
        private void SetFont(MiracleTimePicker view)
        {
            if (view.Font != Font.Default)
            {
                Control.TextSize = view.Font.ToScaledPixel();
                Control.Typeface = view.Font.ToExtendedTypeface(Context);
                // Bold is checked first, so a font that is both bold and italic gets only
                // TypefaceStyle.Bold; either branch replaces the typeface set just above.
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
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && Element != null)
            {
                MiracleTimePicker element = (MiracleTimePicker)this.Element;
                if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
                {
                    Control.SetBackgroundColor(element.BackgroundColor.ToAndroid());
                }

                if (e.PropertyName == MiracleTimePicker.ForegroundColorProperty.PropertyName)
                {
                    Control.SetTextColor(element.ForegroundColor.ToAndroid());
                }

                if (e.PropertyName == MiracleTimePicker.FontProperty.PropertyName)
                {
                    SetFont(element);
                }
				if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
				{
					SetTimeValue();
				}

				if (e.PropertyName == MiracleTimePicker.CustomTimeProperty.PropertyName)
				{
					SetTimeValue();
				}
			}
        }

    }
}
