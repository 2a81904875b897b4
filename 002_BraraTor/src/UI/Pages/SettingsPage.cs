/*
 * Builds a form from setting records. Visible settings are ordered and grouped under section
 * headings, and each gets a label and an input made by CreateInput, stored by key in a dictionary.
 * Save hands that dictionary to OnSave, so the handler reads the entered values from the inputs.
 * Update awaits OnMetaDataUpdate behind a progress loader and then shows the returned metadata's
 * settings, which rebuilds the whole form. Clear and log out ask for confirmation first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using XLabs.Ioc;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// The app's settings, one input per visible setting keyed by the setting's key and grouped by
    /// section; read-only settings are shown disabled. Save, update, clear and logout are left to
    /// the handlers of the page's events.
    /// </summary>
    public class SettingsPage : MiracleContentPage
    {
        /// <summary>
        /// Maps each setting key to its input for the form on screen. It is cleared and refilled
        /// along with the layout on each ShowSettings, and given to OnSave as it is.
        /// </summary>
        private readonly Dictionary<string, View> controls = new Dictionary<string, View>();
        private readonly MiracleStackLayout settingsLayout = new MiracleStackLayout { Padding = new Thickness(10), Spacing = 5 };
        private readonly ToolbarItem logoutItem;
        private AppMetaDataDO metaData;

        public event Func<Page, string, Task> OnLogout;
        public event Func<Page, Dictionary<string, View>, Task> OnSave;
        public event Func<Page, Task> OnClear;
        /// <summary>
        /// The handler gets a callback taking a progress value and a message, and returns the
        /// metadata to show next.
        /// </summary>
        public event Func<Action<float, string>, Task<AppMetaDataDO>> OnMetaDataUpdate;

        /// <summary>
        /// Showing new metadata shows its settings.
        /// </summary>
        public AppMetaDataDO MetaData
        {
            get { return metaData; }
            set
            {
                metaData = value;
                // A null value empties the form instead of leaving the old settings up.
                ShowSettings(value == null ? null : value.AppSettings);
            }
        }

        public SettingsPage(IEnumerable<AppSettingDO> settings)
        {
            Title = "Settings";
            BackgroundColor = T.BackgroundColor;
            Content = new MiracleScrollView { Content = settingsLayout };

            ToolbarItems.Add(new ToolbarItem("Save", null, async () =>
            {
                if (OnSave != null)
                    await OnSave(this, controls);
            }) { AutomationId = "saveSettingsId" });
            ToolbarItems.Add(new ToolbarItem("Update", null, async () =>
            {
                if (OnMetaDataUpdate == null)
                    return;
                var dialogs = Resolver.Resolve<IDialogs>();
                try
                {
                    dialogs.ShowLoader("Please Wait", "Updating the app");
                    // The handler may report progress from another thread, so each report is
                    // posted to the main thread before the loader is updated.
                    MetaData = await OnMetaDataUpdate((progress, message) => Device.BeginInvokeOnMainThread(() => dialogs.UpdateLoader("Please Wait", message, progress)));
                }
                catch (Exception ex)
                {
                    await UIUtils.ShowToastAsync("Update failed", ex.Message, ToastNotificationType.Error, 3000);
                }
                // Reached after both success and failure, so the loader is hidden whether the
                // update worked or not.
                dialogs.HideLoader();
            }, ToolbarItemOrder.Secondary) { AutomationId = "updateSettingsId" });
            ToolbarItems.Add(new ToolbarItem("Clear Application", null, async () =>
            {
                if (OnClear != null && await Resolver.Resolve<IDialogs>().Confirm("Clear Application", "Clear All Application Settings?", "Yes", "Cancel"))
                    await OnClear(this);
            }, ToolbarItemOrder.Secondary) { AutomationId = "clearApplicationId" });
            // Built here but not added; UpdateLogoutButton decides whether it appears. Within this
            // page only the constructor calls that method, so it has to be called again when the
            // login changes.
            logoutItem = new ToolbarItem("Log out", null, async () =>
            {
                if (OnLogout != null && await Resolver.Resolve<IDialogs>().Confirm("Log out", "Are you sure that you want to log out?", "Yes", "No"))
                    await OnLogout(this, LoggedInUser == null ? null : LoggedInUser.Username);
            }, ToolbarItemOrder.Secondary) { AutomationId = "logoutId" };

            ShowSettings(settings);
            UpdateLogoutButton();
        }

        private static LoginUserDO LoggedInUser
        {
            // Null when Login is null or isn't a LoginUserDO.
            get { return DataContext.GetInstance().Login as LoginUserDO; }
        }

        /// <summary>
        /// Offers logging out only while somebody is logged in.
        /// </summary>
        public void UpdateLogoutButton()
        {
            bool loggedIn = LoggedInUser != null && LoggedInUser.IsLoggedIn;
            // The Contains check keeps a second call from adding the item twice. Removing the item
            // when it isn't there changes nothing.
            if (loggedIn && !ToolbarItems.Contains(logoutItem))
                ToolbarItems.Add(logoutItem);
            else if (!loggedIn)
                ToolbarItems.Remove(logoutItem);
        }

        private void ShowSettings(IEnumerable<AppSettingDO> settings)
        {
            controls.Clear();
            settingsLayout.Children.Clear();
            if (settings == null)
                return;

            // GroupBy keeps the order in which sections first appear, so each section is placed by
            // its lowest-ordered setting and keeps its settings in order. Example: A (order 1,
            // section X), B (2, Y) and C (3, X) give section X with A and C, then Y with B. A null
            // or empty section name gets no heading.
            foreach (var section in settings.Where(s => s.IsVisible).OrderBy(s => s.SettingOrder).GroupBy(s => s.SectionName))
            {
                if (!string.IsNullOrEmpty(section.Key))
                    settingsLayout.Children.Add(new MiracleLabel { Text = section.Key, TextColor = T.AccentColor, FontAttributes = FontAttributes.Bold, Margin = new Thickness(0, 10, 0, 0) });

                foreach (var setting in section)
                {
                    View input = CreateInput(setting);
                    input.AutomationId = setting.Key;
                    // Read-only settings still get their value below. The casts require every
                    // control CreateInput returns to implement IMiracleEditableControl, or they
                    // throw.
                    input.IsEnabled = setting.IsEditable;
                    ((IMiracleEditableControl)input).Title = setting.DisplayText ?? setting.Key;
                    ((IMiracleEditableControl)input).SetValue(setting.Data != null ? setting.Data.Value : setting.DefaultValue);
                    // A later setting with the same key replaces the earlier one here, though both
                    // stay on screen.
                    controls[setting.Key] = input;

                    settingsLayout.Children.Add(new MiracleLabel { Text = setting.DisplayText ?? setting.Key, TextColor = T.NormalTextColor });
                    settingsLayout.Children.Add(input);
                }
            }
        }

        /// <summary>
        /// A setting with a list of values is a choice among them, a boolean one a switch, any
        /// other a text field.
        /// </summary>
        private static View CreateInput(AppSettingDO setting)
        {
            // A null control type counts as empty and yields a text field. ToLower makes the match
            // ignore case, so "Bool" also gives a switch.
            var type = (setting.ControlType ?? "").ToLower();
            // A data source that has values takes priority over the control type.
            if (setting.DataSource != null && setting.DataSource.HasValue())
            {
                return new MiracleSegmentedControl
                {
                    DisplayBinding = setting.DisplayExpression,
                    ValueBinding = setting.ValueExpression,
                    ItemsSource = setting.DataSource.GetDataSourceValues()
                };
            }
            if (type == "bool" || type == "boolean")
                return new MiracleSwitch();
            // The four numeric type names only pick the numeric keyboard; the entry is otherwise
            // the same.
            return new MiracleEntry
            {
                Keyboard = type == "int" || type == "integer" || type == "number" || type == "decimal" ? Keyboard.Numeric : Keyboard.Default
            };
        }
    }
}
