/*
 * Stacks the assigned labels, inputs, switch and button in a fixed order, and can make the button
 * create a task. ProcessControl adds only the parts that were set, disables the button for a
 * read-only page context, and subscribes the click handler when asked to. A click reads the title
 * and description text, the user picker's selection, the approval switch and the due date. It
 * passes them to AppController.CreateTask and reports the outcome in a toast.
 */
using System;
using BraraTor.BL;
using BraraTor.Data.Bindings;
using BraraTor.UI.Utils;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Form for creating a task: title, due date, assignee, description and approval flag, and a
    /// button that assigns it. When the button has no actions of its own (InitiateTaskAction), the
    /// control creates the task itself. The owner assigns the parts and then calls ProcessControl.
    /// </summary>
    public class MiracleTaskControl : MiracleStackLayout
    {
        public MiracleLabel TitleLabel { get; set; }
        public InputView TitleTextbox { get; set; }
        public MiracleLabel DueDateLabel { get; set; }
        public MiracleDatePicker DueDatePickerControl { get; set; }
        public MiracleLabel AssignedToLabel { get; set; }
        public MiracleUserControl UserSearch { get; set; }
        public MiracleLabel DescriptionLabel { get; set; }
        public InputView DescriptionTextbox { get; set; }
        public MiracleLabel ApprovalTaskLabel { get; set; }
        public MiracleSwitch ApprovalTaskSwitch { get; set; }
        public MiracleButton AssignTaskButton { get; set; }
        public bool InitiateTaskAction { get; set; }

        public void ProcessControl(PageContext context)
        {
            // The array fixes the on-screen order. Parts left unset are skipped rather than added
            // as null children.
            foreach (var part in new View[] { TitleLabel, TitleTextbox, DueDateLabel, DueDatePickerControl, AssignedToLabel, UserSearch,
                DescriptionLabel, DescriptionTextbox, ApprovalTaskLabel, ApprovalTaskSwitch, AssignTaskButton })
            {
                if (part != null)
                    Children.Add(part);
            }

            // A null context counts as editable.
            if (context != null && context.ReadOnly)
                AssignTaskButton.IsEnabled = false;

            // Each call adds another subscription, so ProcessControl should run once per control.
            if (InitiateTaskAction)
                AssignTaskButton.Clicked += AssignTaskButton_Clicked;
        }

        private async void AssignTaskButton_Clicked(object sender, EventArgs e)
        {
            // Disabling the button during the await keeps repeated taps from starting a second
            // creation. The catch takes every exception, so the button is enabled again after both
            // success and failure.
            AssignTaskButton.IsEnabled = false;
            try
            {
                // A missing approval switch counts as not an approval task.
                await AppController.GetInstance().CreateTask(GetText(TitleTextbox), GetText(DescriptionTextbox), UserSearch.SelectedConnectorUsers,
                    ApprovalTaskSwitch != null && ApprovalTaskSwitch.IsToggled, DueDatePickerControl.Date);
                UIUtils.ShowToast("Success", "Task Created Successfully", ToastNotificationType.Success, 1500);
            }
            catch (Exception ex)
            {
                UIUtils.ShowToast("Task Creation Failure", ex.Message, ToastNotificationType.Error, 3000);
            }
            AssignTaskButton.IsEnabled = true;
        }

        private static string GetText(InputView input)
        {
            // Entry and Editor are the only InputView kinds read; any other kind yields null.
            return input is Entry ? ((Entry)input).Text : input is Editor ? ((Editor)input).Text : null;
        }
    }
}
