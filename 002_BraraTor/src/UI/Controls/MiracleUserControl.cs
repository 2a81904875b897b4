using System;
using BraraTor.BL;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Logging;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// User picker: the search button looks up the users matching the typed text and offers them
    /// in the autocomplete field; the picked user's value becomes SelectedConnectorUsers. The owner
    /// assigns the button and field and then calls ProcessControl.
    /// </summary>
    public class MiracleUserControl : MiracleStackLayout, IMiracleEditableControl
    {
        private static Logger log = Logger.GetInstance("MiracleUserControl");

        public MiracleButton SearchButton { get; set; }
        public MiracleAutocomplete AutoComplete { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>
        /// "left" puts the search button before the field; anything else puts it after.
        /// </summary>
        public string ButtonPosition { get; set; }

        public string SelectedConnectorUsers
        {
            get { return AutoComplete.SelectedValue == null ? null : AutoComplete.SelectedValue.ToString(); }
        }

        public void ProcessControl(PageContext context)
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            AutoComplete.HorizontalOptions = LayoutOptions.FillAndExpand;
            if ("left".Equals(ButtonPosition, StringComparison.OrdinalIgnoreCase))
                row.Children.Add(SearchButton);
            row.Children.Add(AutoComplete);
            if (!"left".Equals(ButtonPosition, StringComparison.OrdinalIgnoreCase))
                row.Children.Add(SearchButton);
            Children.Add(row);

            SearchButton.IsEnabled = AutoComplete.IsEnabledField = !ReadOnly;
            SearchButton.Clicked += async (sender, e) =>
            {
                try
                {
                    AutoComplete.Suggestions = await AppController.GetInstance().LoadSearchUsers(AutoComplete.Text ?? "", null);
                }
                catch (Exception ex)
                {
                    log.error("Users could not be searched", ex);
                }
            };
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
            return !IsRequired || SelectedConnectorUsers != null;
        }

        public object GetValue()
        {
            return SelectedConnectorUsers;
        }

        public void SetValue(object value)
        {
            AutoComplete.SetValue(value);
        }
    }
}
