/*
 * Combines an entry with a hidden list of matches. Each typed change clears SelectedValue and
 * refilters; assigning a new Suggestions list also refilters. Tapping a match calls Pick, which
 * writes its shown text into the entry and its value into SelectedValue. SetValue works the other
 * way, finding the suggestion whose value equals the given one to choose the text. The picking
 * flag keeps these programmatic text writes from triggering the clear-and-refilter handler.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Miracle.Expressions;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Text field with a list of the suggestions whose shown text contains what was typed; picking
    /// one makes its value the control's value. DisplayField and ValueField are expressions on
    /// each suggestion; without them the suggestion itself is shown and used.
    /// </summary>
    public class MiracleAutocomplete : MiracleStackLayout, IMiracleEditableControl
    {
        /// <summary>
        /// Refiltering runs only when a different list is assigned; items added to or removed from
        /// the current list do not trigger it.
        /// </summary>
        public static readonly BindableProperty SuggestionsProperty =
            BindableProperty.Create("Suggestions", typeof(IList), typeof(MiracleAutocomplete), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MiracleAutocomplete)bindable).ShowSuggestions());

        /// <summary>
        /// TwoWay by default, so a picked value flows back to the bound source without the binding
        /// having to ask for it.
        /// </summary>
        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create("SelectedValue", typeof(object), typeof(MiracleAutocomplete), null, BindingMode.TwoWay);

        private readonly MiracleEntry textBox = new MiracleEntry();
        private readonly ListView suggestionList = new ListView { IsVisible = false, HeightRequest = 150 };
        /// <summary>
        /// The item template reads this field each time it creates a cell, so changing the color
        /// affects only cells created afterwards.
        /// </summary>
        private Color suggestionForegroundColor = Color.Default;
        /// <summary>
        /// True only while Pick or SetValue writes the entry text, so the TextChanged handler
        /// leaves SelectedValue alone.
        /// </summary>
        private bool picking;

        public MiracleAutocomplete()
        {
            Spacing = 0;
            suggestionList.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell { TextColor = suggestionForegroundColor };
                // Each list item is a KeyValuePair whose Key is the shown text and whose Value is
                // the original suggestion, so the cell binds to Key.
                cell.SetBinding(TextCell.TextProperty, "Key");
                return cell;
            });
            Children.Add(textBox);
            Children.Add(suggestionList);
            textBox.TextChanged += (sender, e) =>
            {
                if (picking)
                    return;
                // Any edit by the user drops the earlier choice; the value stays null until a
                // suggestion is picked again.
                SelectedValue = null;
                ShowSuggestions();
            };
            // The cast holds because ShowSuggestions fills ItemsSource only with
            // KeyValuePair<string, object> items.
            suggestionList.ItemTapped += (sender, e) => Pick((KeyValuePair<string, object>)e.Item);
        }

        public IList Suggestions
        {
            get { return (IList)GetValue(SuggestionsProperty); }
            set { SetValue(SuggestionsProperty, value); }
        }

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public string Text
        {
            get { return textBox.Text; }
        }

        public DataSourceDO DataSource { get; set; }
        public string DisplayField { get; set; }
        public string ValueField { get; set; }
        public bool AutoSelectFirst { get; set; }

        /// <summary>
        /// This control has no search button of its own; the owner adds one when it wants one.
        /// </summary>
        public bool ShowSearchButton { get; set; }

        public string Placeholder
        {
            get { return textBox.Placeholder; }
            set { textBox.Placeholder = value; }
        }

        public bool IsEnabledField
        {
            get { return textBox.IsEnabled; }
            set { textBox.IsEnabled = value; }
        }

        public Color TextBackgroundColor
        {
            get { return textBox.BackgroundColor; }
            set { textBox.BackgroundColor = value; }
        }

        public Color TextColor
        {
            get { return textBox.TextColor; }
            set { textBox.TextColor = value; }
        }

        public Color PlaceholderForegroundColor
        {
            get { return textBox.PlaceholderTextColor; }
            set { textBox.PlaceholderTextColor = value; }
        }

        public Color SuggestionBackgroundColor
        {
            get { return suggestionList.BackgroundColor; }
            set { suggestionList.BackgroundColor = value; }
        }

        public Color SuggestionForegroundColor
        {
            get { return suggestionForegroundColor; }
            set { suggestionForegroundColor = value; }
        }

        public LayoutOptions TextHorizontalOptions
        {
            get { return textBox.HorizontalOptions; }
            set { textBox.HorizontalOptions = value; }
        }

        public LayoutOptions TextVerticalOptions
        {
            get { return textBox.VerticalOptions; }
            set { textBox.VerticalOptions = value; }
        }

        public Font Font
        {
            get { return textBox.Font; }
            set { textBox.Font = value; }
        }

        private string Display(object item)
        {
            return string.IsNullOrEmpty(DisplayField) ? item?.ToString() : ExpressionEngine.Eval<string>(item, DisplayField, true);
        }

        private object ValueOf(object item)
        {
            return string.IsNullOrEmpty(ValueField) ? item : ExpressionEngine.Eval(item, ValueField, true);
        }

        private void Pick(KeyValuePair<string, object> suggestion)
        {
            // The text has to be written while the flag is set and SelectedValue assigned after it
            // is cleared; otherwise the TextChanged handler would reset the new value to null.
            picking = true;
            textBox.Text = suggestion.Key;
            picking = false;
            SelectedValue = ValueOf(suggestion.Value);
            suggestionList.IsVisible = false;
        }

        private void ShowSuggestions()
        {
            var text = textBox.Text ?? "";
            // Matching is a case-insensitive substring test in the current culture. For example,
            // with suggestions Berlin, Bern and Paris and no DisplayField, typing "ber" keeps
            // Berlin and Bern. A null display text becomes "", and empty text matches every item.
            var matches = (Suggestions ?? new object[0]).Cast<object>()
                .Select(item => new KeyValuePair<string, object>(Display(item) ?? "", item))
                .Where(s => s.Key.IndexOf(text, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                .ToList();
            // With AutoSelectFirst, the first match is picked whenever the box is empty and
            // nothing is selected. This happens when suggestions arrive for an empty box, and
            // again after the user erases the text, since that clears SelectedValue first.
            if (AutoSelectFirst && SelectedValue == null && text.Length == 0 && matches.Count > 0)
            {
                Pick(matches[0]);
                return;
            }
            suggestionList.ItemsSource = matches;
            // The list stays hidden for empty text even though every item matches then.
            suggestionList.IsVisible = text.Length > 0 && matches.Count > 0;
        }

        public override BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "SelectedValue");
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
            // Only a picked value counts; text typed without choosing a suggestion leaves
            // SelectedValue null and fails a required check.
            return !IsRequired || SelectedValue != null;
        }

        public object GetValue()
        {
            return SelectedValue;
        }

        public void SetValue(object value)
        {
            // Suggestions are compared with Equals on their derived values, not on the items
            // themselves. When none match, for example because Suggestions is not set yet, the
            // entry shows value.ToString(), or nothing for null.
            var item = (Suggestions ?? new object[0]).Cast<object>().FirstOrDefault(s => Equals(ValueOf(s), value));
            picking = true;
            textBox.Text = item != null ? Display(item) : value?.ToString();
            picking = false;
            SelectedValue = value;
        }
    }
}
