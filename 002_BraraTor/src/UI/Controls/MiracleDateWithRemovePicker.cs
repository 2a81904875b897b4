/*
 * Pairs a date picker with a small red "x" button in a horizontal row, so a chosen date can be
 * cleared. The button stays hidden until the picker reports a date other than DateTime.MinValue.
 * Clicking it writes MinValue back to the picker, which stands for "no date" here, and hides the
 * button again. Foreground colour set on this control is forwarded to the inner picker.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BraraTor.Data;
using Xamarin.Forms;

namespace BraraTor.UI.Controls

{
    public class MiracleDateWithRemovePicker : MiracleStackLayout, IMiracleBindableObject
    {
        private readonly MiracleButton _clear;

        public MiracleDateWithRemovePicker()
        {
            Orientation = StackOrientation.Horizontal;
            _date = new MiracleDatePicker();
            _date.Format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
            _date.HorizontalOptions = LayoutOptions.FillAndExpand;
            _clear = new MiracleButton();
            _clear.Text = "x";
            _clear.TextColor = Color.Red;
            _clear.HorizontalOptions = LayoutOptions.End;
            _clear.HeightRequest = _date.Height - 10;
            this.Children.Add(_date);
            this.Children.Add(_clear);
            _date.PropertyChanged += DateOnPropertyChanged;
            _clear.Clicked += ClearButtonCLicked;
            // Hidden at start because a freshly created picker is not yet known to hold a date.
            _clear.IsVisible = false;
        }

        private void ClearButtonCLicked(object sender, EventArgs e)
        {
            _date.Date = DateTime.MinValue;
            // The property-changed handler only ever shows the button, so hiding must happen here.
            _clear.IsVisible = false;
        }

        /// <summary>
        /// Either a "Date" or a "CustomDate" notification with a non-minimum date shows the button.
        /// </summary>
        private void DateOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Date" &&
                !_date.Date.IsMinDate())
            {
                _clear.IsVisible = true;
            }

            if (e.PropertyName == "CustomDate" &&
                !_date.Date.IsMinDate())
            {
                _clear.IsVisible = true;
            }
        }

        public static readonly BindableProperty ForegroundColorProperty =
            BindableProperty.Create("ForegroundColor", typeof(Color), typeof(MiracleDateWithRemovePicker), Color.Black,
                BindingMode.OneWay, propertyChanged: OnForegroundColorChanged);

        /// <summary>
        /// Runs for bindings and styles that never call the CLR setter, keeping the inner picker's
        /// colour in step.
        /// </summary>
        private static void OnForegroundColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MiracleDateWithRemovePicker) bindable)._date.ForegroundColor = (Color) newValue;
        }

        public Color ForegroundColor
        {
            get { return (Color) GetValue(ForegroundColorProperty); }
            set
            {
                SetValue(ForegroundColorProperty, value);
                // Also pushed to the inner picker whenever the bindable property changes by
                // other means.
                _date.ForegroundColor = value;
            }
        }

        /// <summary>
        /// Exposed publicly, so a Date assigned here directly still shows the clear button through
        /// the handler.
        /// </summary>
        public MiracleDatePicker _date { get; }
    }
}
