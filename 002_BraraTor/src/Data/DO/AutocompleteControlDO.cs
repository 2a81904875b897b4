/*
 * Holds the stored definition of an autocomplete input and turns it into a MiracleAutocomplete
 * view. The service-model constructor copies the expressions, label, font and colour settings and
 * wraps the item list in a DataSourceDO. GetRenderedView then pushes those values onto a fresh
 * control each time a page is rendered. DataSource is marked [Ignore], so it is not part of the
 * SQLite table mapping, and a row read back from the database carries no DataSource until one is
 * assigned.
 */
using System;
using Miracle.Expressions;
using BraraTor.Data.Bindings;
using BraraTor.UI.Controls;
using BraraTor.UI.Utils;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    public class AutocompleteControlDO : ControlDO
    {
        public string DisplayField { get; set; }

        public string ValueField { get; set; }

        public string Placeholder { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// DataSource for the suggestions.
        /// </summary>
        [Ignore]
        public DataSourceDO DataSource { get; set; }

        public decimal FontSize { get; set; }
        public string FontDecoration { get; set; }
        public string FontName { get; set; }
        public string FontStyle { get; set; }
        public string SuggestionBackgroundColor { get; set; }
        public string SuggestionForegroundColor { get; set; }
        public string SearchBackgroundColor { get; set; }
        public string SearchForegroundColor { get; set; }
        public string PlaceholderForegroundColor { get; set; }
        public bool AutoSelectFirst { get; set; }

        public AutocompleteControlDO()
        {
        }

        /// <summary>
        /// Maps the service model onto this object after the base constructor has copied the shared
        /// control fields. The label text becomes the placeholder, and DataSource stays null when
        /// the service sends no items.
        /// </summary>
        public AutocompleteControlDO(BraraTor.MMPServiceClient.AutoCompleteControl autocomplete)
            : base(autocomplete)
        {
            DisplayField = autocomplete.displayExpression;
            ValueField = autocomplete.valueExpression;
            Placeholder = autocomplete.labelText;

            this.FontSize = autocomplete.fontSize;
            this.FontDecoration = autocomplete.fontDecoration;
            this.FontName = autocomplete.fontName;
            this.FontStyle = autocomplete.fontStyle;
            this.SuggestionBackgroundColor = autocomplete.suggestionsBackgroundColor;
            this.SuggestionForegroundColor = autocomplete.suggestionsForegroundColor;
            this.SearchBackgroundColor = autocomplete.searchBoxBackgroundColor;
            this.SearchForegroundColor = autocomplete.searchBoxForegroundColor;
            this.AutoSelectFirst = autocomplete.autoSelectFirst;
            
            if (autocomplete.items != null)
            {
                DataSource = new DataSourceDO(autocomplete.items);
            }
        }

        /// <summary>
        /// Builds a new control on each call, so nothing carries over between renders.
        /// </summary>
        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            MiracleAutocomplete suggestionsEnt = new MiracleAutocomplete();
            suggestionsEnt.Placeholder = Placeholder;
            suggestionsEnt.DisplayField = DisplayField;
            suggestionsEnt.ValueField = ValueField;
            suggestionsEnt.IsEnabledField = Enabled;
            suggestionsEnt.DataSource = DataSource;

            // A read-only page overrides Enabled and the field ends up false whatever was stored,
            // while a writable page keeps the stored Enabled value.
            if (context.ReadOnly)
                suggestionsEnt.IsEnabledField = !context.ReadOnly;

            // Suggestions are filled only when a data source exists and reports values. Otherwise
            // the control still gets the DataSource but its suggestion list is left unset.
            if (DataSource != null && DataSource.HasValue())
                suggestionsEnt.Suggestions = DataSource.GetDataSourceValues();

            suggestionsEnt.AutoSelectFirst = AutoSelectFirst;

            suggestionsEnt.ShowSearchButton = false;

            // Each colour is applied only when its hex string is non-empty, so an unset colour
            // leaves the control's own default in place.
            if (!string.IsNullOrEmpty(SearchBackgroundColor))
                suggestionsEnt.TextBackgroundColor = ColorFromHex(SearchBackgroundColor);

            if (!string.IsNullOrEmpty(SuggestionBackgroundColor))
                suggestionsEnt.SuggestionBackgroundColor = ColorFromHex(SuggestionBackgroundColor);

            if (!string.IsNullOrEmpty(SearchForegroundColor))
                suggestionsEnt.TextColor = ColorFromHex(SearchForegroundColor);

            if (!string.IsNullOrEmpty(SuggestionForegroundColor))
                suggestionsEnt.SuggestionForegroundColor = ColorFromHex(SuggestionForegroundColor);

            if (!string.IsNullOrEmpty(PlaceholderForegroundColor))
                suggestionsEnt.PlaceholderForegroundColor = ColorFromHex(PlaceholderForegroundColor);

            // The outer layout options are reused for the text area, so the entry aligns the same
            // way as the whole control.
            suggestionsEnt.HorizontalOptions = GetLayoutOption(HorizontalOptions);
            suggestionsEnt.VerticalOptions = GetLayoutOption(VerticalOptions);
            suggestionsEnt.TextHorizontalOptions = GetLayoutOption(HorizontalOptions);
            suggestionsEnt.TextVerticalOptions = GetLayoutOption(VerticalOptions);
            // A null or empty FontStyle falls back to "none"; parsing ignores case, but a name that is not
            // a FontAttributes member throws. FontSize is cut to an int, so 14.7 becomes 14.
            suggestionsEnt.Font = FontManager.FontByDevice((int)this.FontSize, this.FontName).WithAttributes((FontAttributes)Enum.Parse(typeof(FontAttributes), string.IsNullOrEmpty(this.FontStyle) ? "none" : this.FontStyle, true));

            // Only View is set in the result, and the chart, scroll-view and last-child fields
            // keep their defaults.
            return new ViewRendereResult() { View = suggestionsEnt };
        }
    }
}
