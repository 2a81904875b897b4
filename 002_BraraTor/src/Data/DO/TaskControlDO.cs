/*
 * Models a compound task-assignment control made of eleven child control DOs: labels and inputs
 * for title, due date, assignee and description, an approval label and switch, and an assign
 * button. The constructor that takes the service object builds each child that is present and
 * records that child's integer ID in a stored column. The child DOs themselves are marked Ignore,
 * so SQLite persists only the IDs. The Enabled and Required setters push values down to the
 * children. GetRenderedView renders every child with the same metadata and page context, plugs the
 * views into one MiracleTaskControl and registers each under its stored ID, and GetChildren
 * returns the children in that same order.
 */
using BraraTor.Data.DO.Base;
using BraraTor.UI.Controls;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    public class TaskControlDO : ControlDO, ICompoundControlDO
    {
        /// <summary>
        /// Each int ID below pairs with an Ignore-marked child DO further down. It stays 0 when the
        /// service object lacks that child, and it is the key GetRenderedView uses to register the
        /// child's view.
        /// </summary>
        public int TitleLabelID { get; set; }
        public int TitleTextboxID { get; set; }
        public int DueDateLabelID { get; set; }
        public int DueDateID { get; set; }
        public int AssigendToLabelID { get; set; }
        public int UserSearchID { get; set; }
        public int DescriptionLabelID { get; set; }
        public int DescriptionTextboxID { get; set; }
        public int ApprovalTaskLabelID { get; set; }
        public int ApprovalTaskSwitchID { get; set; }
        public int AssignTaskButtonID { get; set; }
        /// <summary>
        /// BorderColor is a hex string converted by ColorFromHex at render time, with Color.Default
        /// passed as the fallback; BorderWidth is copied to the view unchanged.
        /// </summary>
        public string BorderColor { get; set; }
        public int BorderWidth { get; set; }
        /// <summary>
        /// Child DOs are excluded from the SQLite table, so only the constructor that takes a
        /// TaskControl fills them here.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        public LabelControlDO TitleLabelControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public TextBoxControlDO TitleTextboxControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public LabelControlDO DueDateLabelControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public DatePickerControlDO DueDateControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public LabelControlDO AssignedToLabelControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public UserControlDO UserSearchControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public LabelControlDO DescriptionLabelControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public TextBoxControlDO DescriptionTextboxControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public LabelControlDO ApprovalTaskLabelControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public SwitchControlDO ApprovalTaskSwitchControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public ButtonControlDO AssignTaskButtonControlDO { get; set; }
        /// <summary>
        /// Declared with new, this property hides the base one. The cascade below runs only when
        /// Enabled is set through a TaskControlDO reference; setting it through a ControlDO
        /// reference changes only the base value.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // The base value is stored first, and then each present child receives the same
                // value. The title, due-date, assignee and description labels are not touched,
                // while the approval-task label is.
                base.Enabled = value;
                if (this.TitleTextboxControlDO != null)
                    this.TitleTextboxControlDO.Enabled = value;
                if (this.DueDateControlDO != null)
                    this.DueDateControlDO.Enabled = value;
                if (this.UserSearchControlDO != null)
                    this.UserSearchControlDO.Enabled = value;
                if (this.DescriptionTextboxControlDO != null)
                    this.DescriptionTextboxControlDO.Enabled = value;
                if (this.ApprovalTaskLabelControlDO != null)
                    this.ApprovalTaskLabelControlDO.Enabled = value;
                if (this.ApprovalTaskSwitchControlDO != null)
                    this.ApprovalTaskSwitchControlDO.Enabled = value;
                if (this.AssignTaskButtonControlDO != null)
                    this.AssignTaskButtonControlDO.Enabled = value;
            }
        }
        /// <summary>
        /// Also hidden with new, so the cascade happens only through a TaskControlDO reference.
        /// </summary>
        public new bool Required
        {
            get
            {
                return base.Required;
            }
            set
            {
                // Each child is updated only while it is not already required, so this can raise
                // children to required but never clears them. For example, setting true marks a
                // non-required title textbox as required, and a later false leaves it required
                // because the guard skips it.
                base.Required = value;
                if (this.TitleTextboxControlDO != null && !this.TitleTextboxControlDO.Required)
                    this.TitleTextboxControlDO.Required = value;
                if (this.DueDateControlDO != null && !this.DueDateControlDO.Required)
                    this.DueDateControlDO.Required = value;
                if (this.UserSearchControlDO != null && !this.UserSearchControlDO.Required)
                    this.UserSearchControlDO.Required = value;
                if (this.DescriptionTextboxControlDO != null && !this.DescriptionTextboxControlDO.Required)
                    this.DescriptionTextboxControlDO.Required = value;
                if (this.ApprovalTaskLabelControlDO != null && !this.ApprovalTaskLabelControlDO.Required)
                    this.ApprovalTaskLabelControlDO.Required = value;
                if (this.ApprovalTaskSwitchControlDO != null && !this.ApprovalTaskSwitchControlDO.Required)
                    this.ApprovalTaskSwitchControlDO.Required = value;
                if (this.AssignTaskButtonControlDO != null && !this.AssignTaskButtonControlDO.Required)
                    this.AssignTaskButtonControlDO.Required = value;
            }
        }
        /// <summary>
        /// Leaves every child DO null and every child ID 0.
        /// </summary>
        public TaskControlDO() : base()
        { }


        /// <summary>
        /// The base constructor copies the shared control fields first. Each child is built only
        /// when the service object carries it, and its ID is copied alongside so the stored column
        /// and the child DO agree.
        /// </summary>
        public TaskControlDO(BraraTor.MMPServiceClient.TaskControl taskControl) : base(taskControl)
        {
            if (taskControl.titleLabel != null)
            {
                TitleLabelControlDO = new LabelControlDO(taskControl.titleLabel);
                TitleLabelID = taskControl.titleLabel.ID;
            }

            if (taskControl.titleTextbox != null)
            {
                TitleTextboxControlDO = new TextBoxControlDO(taskControl.titleTextbox);
                TitleTextboxID = taskControl.titleTextbox.ID;
            }

            if (taskControl.dueDateLabel != null)
            {
                DueDateLabelControlDO = new LabelControlDO(taskControl.dueDateLabel);
                DueDateLabelID = taskControl.dueDateLabel.ID;
            }

            if (taskControl.dueDate != null)
            {
                DueDateControlDO = new DatePickerControlDO(taskControl.dueDate);
                DueDateID = taskControl.dueDate.ID;
            }

            if (taskControl.assignedToLabel != null)
            {
                AssignedToLabelControlDO = new LabelControlDO(taskControl.assignedToLabel);
                AssigendToLabelID = taskControl.assignedToLabel.ID;
            }

            if (taskControl.userSearch != null)
            {
                UserSearchControlDO = new UserControlDO(taskControl.userSearch);
                UserSearchID = taskControl.userSearch.ID;
            }

            if (taskControl.descriptionLabel != null)
            {
                DescriptionLabelControlDO = new LabelControlDO(taskControl.descriptionLabel);
                DescriptionLabelID = taskControl.descriptionLabel.ID;
            }

            if (taskControl.descriptionTextbox != null)
            {
                DescriptionTextboxControlDO = new TextBoxControlDO(taskControl.descriptionTextbox);
                DescriptionTextboxID = taskControl.descriptionTextbox.ID;
            }

            if (taskControl.approvalTaskLabel != null)
            {
                ApprovalTaskLabelControlDO = new LabelControlDO(taskControl.approvalTaskLabel);
                ApprovalTaskLabelID = taskControl.approvalTaskLabel.ID;
            }

            if (taskControl.approvalTaskSwitch != null)
            {
                ApprovalTaskSwitchControlDO = new SwitchControlDO(taskControl.approvalTaskSwitch);
                ApprovalTaskSwitchID = taskControl.approvalTaskSwitch.ID;
            }

            if (taskControl.assignTaskButton != null)
            {
                AssignTaskButtonControlDO = new ButtonControlDO(taskControl.assignTaskButton);
                AssignTaskButtonID = taskControl.assignTaskButton.ID;
            }

            this.BorderColor = taskControl.borderColor;
            this.BorderWidth = taskControl.borderWidth;
        }

        /// <summary>
        /// Every child DO must be set here, because each one is dereferenced to render. Each cast
        /// expects the child to render the matching view type; for example, the due-date child must
        /// yield a MiracleDatePicker or the cast throws InvalidCastException.
        /// </summary>
        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, BraraTor.Data.Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {
            #region "Create Child Views"

            var titleLabelView = (MiracleLabel)this.TitleLabelControlDO.RenderView(metaData, context);
            var titleTextBoxView = (InputView)this.TitleTextboxControlDO.RenderView(metaData, context);
            var dueDateLabelView = (MiracleLabel)this.DueDateLabelControlDO.RenderView(metaData, context);
            var dueDateView = (MiracleDatePicker)this.DueDateControlDO.RenderView(metaData, context);
            var assignedToLabelView = (MiracleLabel)this.AssignedToLabelControlDO.RenderView(metaData, context);
            var userSearchView = (MiracleUserControl)this.UserSearchControlDO.RenderView(metaData, context);
            var descriptionLabelView = (MiracleLabel)this.DescriptionLabelControlDO.RenderView(metaData, context);
            var descriptionTextBoxView = (InputView)this.DescriptionTextboxControlDO.RenderView(metaData, context);
            var approvalTaskLabelView = (MiracleLabel)this.ApprovalTaskLabelControlDO.RenderView(metaData, context);
            var approvalTaskSwitchView = (MiracleSwitch)this.ApprovalTaskSwitchControlDO.RenderView(metaData, context);

            bool bInitiateTaskAction = false;
            // The flag is true when the assign button has no configured actions, whether Actions
            // is null or empty. For example, a Count of 0 gives true, and the value is handed to
            // the view as InitiateTaskAction.
            if (this.AssignTaskButtonControlDO.Actions == null || this.AssignTaskButtonControlDO.Actions.Count == 0)
            {
                bInitiateTaskAction = true;
            }

            var assignTaskButtonView = (MiracleButton)this.AssignTaskButtonControlDO.RenderView(metaData, context);
            #endregion

            #region "Create View"
            // Each rendered child is assigned to its typed slot on the task view before being
            // registered by ID below.
            var taskView = new MiracleTaskControl();

            #region "Add Controls"
            taskView.TitleLabel = titleLabelView;
            taskView.TitleTextbox = titleTextBoxView;
            taskView.DueDateLabel = dueDateLabelView;
            taskView.DueDatePickerControl = dueDateView;
            taskView.AssignedToLabel = assignedToLabelView;
            taskView.UserSearch = userSearchView;
            taskView.DescriptionLabel = descriptionLabelView;
            taskView.DescriptionTextbox = descriptionTextBoxView;
            taskView.ApprovalTaskLabel = approvalTaskLabelView;
            taskView.ApprovalTaskSwitch = approvalTaskSwitchView;
            taskView.InitiateTaskAction = bInitiateTaskAction;
            taskView.AssignTaskButton = assignTaskButtonView;
            #endregion

            taskView.Orientation = StackOrientation.Vertical;

            // Child views are keyed by the stored child IDs, in the same order GetChildren returns
            // the DOs.
            taskView.ChildControls.Add(this.TitleLabelID, taskView.TitleLabel);
            taskView.ChildControls.Add(this.TitleTextboxID, taskView.TitleTextbox);
            taskView.ChildControls.Add(this.DueDateLabelID, taskView.DueDateLabel);
            taskView.ChildControls.Add(this.DueDateID, taskView.DueDatePickerControl);
            taskView.ChildControls.Add(this.AssigendToLabelID, taskView.AssignedToLabel);
            taskView.ChildControls.Add(this.UserSearchID, taskView.UserSearch);
            taskView.ChildControls.Add(this.DescriptionLabelID, taskView.DescriptionLabel);
            taskView.ChildControls.Add(this.DescriptionTextboxID, taskView.DescriptionTextbox);
            taskView.ChildControls.Add(this.ApprovalTaskLabelID, taskView.ApprovalTaskLabel);
            taskView.ChildControls.Add(this.ApprovalTaskSwitchID, taskView.ApprovalTaskSwitch);
            taskView.ChildControls.Add(this.AssignTaskButtonID, taskView.AssignTaskButton);

            taskView.BorderColor = ColorFromHex(this.BorderColor, Color.Default);
            taskView.BorderWidth = this.BorderWidth;

            // ProcessControl runs after every child and the border are in place. Padding is then
            // fixed at 5, unlike UserControlDO, which derives its thickness from the Padding
            // property.
            taskView.ProcessControl(context);
            taskView.Padding = 5;
            #endregion

            return new ControlDO.ViewRendereResult() { View = taskView };
        }

        /// <summary>
        /// Returns the eleven children in a fixed order. Entries for children that the service
        /// object lacked are null.
        /// </summary>
        public IEnumerable<ControlDO> GetChildren()
        {
            return new List<ControlDO>() { TitleLabelControlDO, TitleTextboxControlDO, DueDateLabelControlDO
                , DueDateControlDO, AssignedToLabelControlDO, UserSearchControlDO, DescriptionLabelControlDO
                , DescriptionTextboxControlDO, ApprovalTaskLabelControlDO, ApprovalTaskSwitchControlDO, AssignTaskButtonControlDO };
        }
    }
}
