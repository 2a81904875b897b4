/*
 * Holds the data and selection state of a button group but builds no buttons itself. GetItems
 * fills a list of segments for whatever draws them. The selection is stored in SelectedValue, or
 * in SelectedValues when MultiSelect is on. That same flag decides which name GetBindableProperty
 * uses, what GetValue returns, what SetValue writes and what Validate checks. The colours, font,
 * alignment and validation properties are stored here for other code to use.
 */
using System.Collections;
using System.Collections.Generic;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Miracle.Expressions;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Row(s) of buttons, one per item of ItemsSource, of which one (or, with MultiSelect,
    /// several) can be selected. DisplayBinding and ValueBinding are expressions on each item.
    /// </summary>
    public class MiracleSegmentedControl : View, IMiracleBindableObject, IMiracleEditableControl
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(MiracleSegmentedControl), null);

        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create("SelectedValue", typeof(object), typeof(MiracleSegmentedControl), null, BindingMode.TwoWay);

        /// <summary>
        /// This is two-way so a selection can flow back to the bound model. This class reads it
        /// only when MultiSelect is true.
        /// </summary>
        public static readonly BindableProperty SelectedValuesProperty =
            BindableProperty.Create("SelectedValues", typeof(List<object>), typeof(MiracleSegmentedControl), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectedColorsProperty =
            BindableProperty.Create("SelectedColors", typeof(List<Color>), typeof(MiracleSegmentedControl), null);

        public static readonly BindableProperty SelectedTextColorsProperty =
            BindableProperty.Create("SelectedTextColors", typeof(List<Color>), typeof(MiracleSegmentedControl), null);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create("TextColor", typeof(Color), typeof(MiracleSegmentedControl), Color.Default);

        public static readonly BindableProperty FontProperty =
            BindableProperty.Create("Font", typeof(Font), typeof(MiracleSegmentedControl), Font.Default);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public List<object> SelectedValues
        {
            get { return (List<object>)GetValue(SelectedValuesProperty); }
            set { SetValue(SelectedValuesProperty, value); }
        }

        public List<Color> SelectedColors
        {
            get { return (List<Color>)GetValue(SelectedColorsProperty); }
            set { SetValue(SelectedColorsProperty, value); }
        }

        public List<Color> SelectedTextColors
        {
            get { return (List<Color>)GetValue(SelectedTextColorsProperty); }
            set { SetValue(SelectedTextColorsProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public int ButtonsPerRow { get; set; }

        public bool MultiSelect { get; set; }

        public bool AutoSelectFirst { get; set; }

        public string DisplayBinding { get; set; }

        public string ValueBinding { get; set; }

        public TextAlignment XAlign { get; set; } = TextAlignment.Center;

        public TextAlignment YAlign { get; set; } = TextAlignment.Center;

        /// <summary>
        /// One segment of the control: the shown text and the value it stands for.
        /// </summary>
        public class SegmentItem
        {
            public int Index { get; set; }

            public string Display { get; set; }

            public object Value { get; set; }
        }

        /// <summary>
        /// Fills items with one segment per item of ItemsSource; without a binding expression the
        /// item itself is shown and used as the value.
        /// </summary>
        public void GetItems(List<SegmentItem> items)
        {
            // The caller's list is cleared and reused, so a null ItemsSource leaves it empty
            // rather than keeping the old segments.
            items.Clear();
            if (ItemsSource == null)
                return;
            foreach (var item in ItemsSource)
            {
                // Index is the count before the add, so segments are numbered 0, 1, 2 in source
                // order. Without a DisplayBinding, a null item shows as null text. Without a
                // ValueBinding, the item itself is the value: a list of strings yields segments
                // whose display and value are the same string.
                items.Add(new SegmentItem
                {
                    Index = items.Count,
                    Display = string.IsNullOrEmpty(DisplayBinding) ? item?.ToString() : ExpressionEngine.Eval<string>(item, DisplayBinding, true),
                    Value = string.IsNullOrEmpty(ValueBinding) ? item : ExpressionEngine.Eval(item, ValueBinding, true)
                });
            }
        }

        /// <summary>
        /// Measures the control again once its buttons have changed.
        /// </summary>
        public void LayoutAgain()
        {
            // InvalidateMeasure asks the layout to measure again, so a change in the number of
            // buttons or rows can resize the control.
            InvalidateMeasure();
        }

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            // The name follows MultiSelect at the time of the call, so MultiSelect has to be set
            // before bindings are made.
            return UIUtils.GetBindableProperty(GetType(), property, MultiSelect ? "SelectedValues" : "SelectedValue");
        }

        public bool IsRequired { get; set; }

        public string Title { get; set; }

        public bool IsValidationFailed { get; set; }

        public string ValidationErrorMessage { get; set; }

        public string ValidationErrorIndicator { get; set; }

        public Color ValidationErrorIndicatorColor { get; set; }

        public string ValidationRegEx { get; set; }

        public bool Validate()
        {
            // A control that is not required always passes. When required, single-select needs a
            // non-null SelectedValue, and multi-select needs a non-null list with at least one
            // entry, so an empty list fails. ValidationRegEx is not used.
            return !IsRequired || (MultiSelect ? SelectedValues != null && SelectedValues.Count > 0 : SelectedValue != null);
        }

        public object GetValue()
        {
            return MultiSelect ? (object)SelectedValues : SelectedValue;
        }

        public void SetValue(object value)
        {
            // In multi-select mode, null clears the selection, a List<object> is kept as it is,
            // and any other value is wrapped in a one-item list; for example, SetValue("A") gives
            // ["A"]. A List<string> is not a List<object>, so it is wrapped whole as a single
            // item.
            if (MultiSelect)
                SelectedValues = value == null ? null : value as List<object> ?? new List<object> { value };
            else
                SelectedValue = value;
        }
    }
}
