/*
 * Shows one task's name, dates, status and instructions, and lets the user open the task's linked
 * form or complete, approve or reject the task. The constructor builds the whole view tree once
 * from the TaskDO it is given. It chooses which action buttons to add from the task's status and
 * type. Taps are routed to the page's public events: the owning code supplies handlers that do the
 * work and return an MMPTaskResult, and a "success" result closes the page. Each time the page
 * reappears, the status badge is redrawn from that same TaskDO, and the action buttons are dropped
 * once the status is Complete, Approved or Rejected.
 */
using BraraTor.BL;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Utils;
using BraraTor.Data.Models;
using BraraTor.Transport;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;


namespace BraraTor.UI.Pages
{
    /// <summary>
    /// Detail page for a single TaskDO; the page keeps the task object for its whole life and reads
    /// it again in the click handlers and in RefreshUI.
    /// </summary>
    public class TaskDetailPage : MiracleContentPage
    {
        /// <summary>
        /// The task being shown. It is assigned once in the constructor, and every handler and
        /// RefreshUI read its current Status, so any change made to this shared object is picked up
        /// the next time the page appears.
        /// </summary>
        private TaskDO _task;

        /// <summary>
        /// Kept as a field rather than a local because RefreshUI must reset its text and background
        /// colour after construction.
        /// </summary>
        private MiracleLabel status;
        /// <summary>
        /// Holds the action buttons row. It stays null when the task was already Complete, Approved
        /// or Rejected at construction. RefreshUI sets it back to null after removing it from the
        /// page.
        /// </summary>
        MiracleStackLayout buttonLayout;

        /// <summary>
        /// With several subscribers, invoking a Func-typed event returns only the last delegate's
        /// Task. The handlers below therefore act on a single result.
        /// </summary>
        public event Func<TaskDO, Task<MMPTaskResult>> OnCompleteTask;
        public event Func<TaskDO, Task<MMPTaskResult>> OnApproveTask;
        public event Func<TaskDO, Task<MMPTaskResult>> OnRejectTask;
        /// <summary>
        /// Receives the page id to open and the PageContext filled by ButtonForm_Clicked; the
        /// returned Boolean is awaited but not inspected here.
        /// </summary>
        public event Func<Int32, PageContext, Task<Boolean>> OnOpenPage;

        public TaskDetailPage(TaskDO task)
        {
            // Stored before any view is built, because the status label and the button choices
            // below read _task while the tree is assembled.
            _task = task;

            //Data variables for the layout
            var secondaryTextColor = T.LightTextColor;

            //font of the labels
            var boldLabelFont = FontManager.FontByDevice(18, T.DefaultFontName);
            var _subtitleLabelFont = FontManager.FontByDevice(16, T.DefaultFontName);
            var normalTextFont = FontManager.FontByDevice(14, T.DefaultFontName);
            var subtitleFontSize = FontManager.FontByDevice(12, T.DefaultFontName);
            var normalFontSize = FontManager.FontByDevice(12, T.DefaultFontName);
            var smallFontSize = FontManager.FontByDevice(10, T.DefaultFontName);

            var backgroundColor = T.BackgroundColor;

            var sepColor = T.DarkSeparatorColor;
            var buttonShadow = T.AccentColor;

            var defaultTextColor = T.NormalTextColor;

            // Fixed caption width keeps the values of the Assigned, Due, Completed and Status rows
            // starting at the same horizontal position.
            int captionWidth = 150;
            int taskLabel = 14;

            int imageSize = 20;

            int iconSize = 18;

            var borderColor = T.DarkTextColor;

            #region Content



            Title = "Task Detail";
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order; the
            // Android value is a bare resource name, while the others are file paths under Images.
            Icon = (FileImageSource)((Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Images/logo.png"), Xamarin.Forms.ImageSource.FromFile("logo"), Xamarin.Forms.ImageSource.FromFile("Images/logo.png"))));

            BackgroundColor = backgroundColor;

            // Title label with placeholder text; the real task name is written into it near the
            // end of the constructor.
            MiracleLabel LabelTaskName = new MiracleLabel
            {
                Text = "lblTaskName",
                Font = FontManager.FontByDevice(imageSize, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
            };

            MiracleSeparator TaskSeparator = new MiracleSeparator { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, Color = sepColor };

            // The header block stacks the task name above its own separator line.
            MiracleStackLayout TaskNameLayout = new MiracleStackLayout
            {
                Spacing = 10,
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Fill,
                Children =
                    {
                        LabelTaskName,
                        TaskSeparator
                    }
            };


            // The Assigned, Due and Completed rows share one pattern: a calendar icon, a
            // fixed-width caption and a value label laid out horizontally, followed by a separator
            // added to the outer stack.
            MiracleImage AssignedImage = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                Source = ((Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Images/calendar.png"), Xamarin.Forms.ImageSource.FromFile("calendar"), Xamarin.Forms.ImageSource.FromFile("Images/calendar.png"))) as FileImageSource),
                WidthRequest = iconSize,
                HeightRequest = iconSize,
                VerticalOptions = LayoutOptions.Center
            };
            MiracleLabel AssignedCaption = new MiracleLabel
            {
                Text = "Assigned Date",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                WidthRequest = captionWidth
            };
            // The "12/12/2017" text is only initial content. The constructor overwrites it with
            // the task's AssignedDate formatted as dd/MM/yyyy.
            MiracleLabel AssignedDate = new MiracleLabel
            {
                Text = "12/12/2017",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
            };

            MiracleSeparator AssignedSeparator = new MiracleSeparator
            {
                SpacingAfter = 0,
                SpacingBefore = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Color = sepColor
            };
            MiracleStackLayout AssignedLayout = new MiracleStackLayout
            {
                Spacing = 10,
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    AssignedImage,
                    AssignedCaption,
                    AssignedDate,
                }
            };

            MiracleImage StartImage = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                Source = ((Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Images/calendar.png"), Xamarin.Forms.ImageSource.FromFile("calendar"), Xamarin.Forms.ImageSource.FromFile("Images/calendar.png"))) as FileImageSource),
                WidthRequest = iconSize,
                HeightRequest = iconSize,
                VerticalOptions = LayoutOptions.Center
            };
            // Captioned "Due Date", but the value shown in this row comes from the task's
            // TargetDate.
            MiracleLabel StartCaption = new MiracleLabel
            {
                Text = "Due Date",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                WidthRequest = captionWidth
            };
            MiracleLabel StartDate = new MiracleLabel
            {
                Text = "12/12/2017",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
            };

            MiracleSeparator StartSeparator = new MiracleSeparator
            {
                SpacingAfter = 0,
                SpacingBefore = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Color = sepColor
            };
            MiracleStackLayout StartLayout = new MiracleStackLayout
            {
                Spacing = 10,
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    StartImage,
                    StartCaption,
                    StartDate,
                }
            };

            MiracleImage CompletedImage = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                Source = ((Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Images/calendar.png"), Xamarin.Forms.ImageSource.FromFile("calendar"), Xamarin.Forms.ImageSource.FromFile("Images/calendar.png"))) as FileImageSource),
                WidthRequest = iconSize,
                HeightRequest = iconSize,
                VerticalOptions = LayoutOptions.Center
            };
            MiracleLabel CompletedCaption = new MiracleLabel
            {
                Text = "Completed Date",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                WidthRequest = captionWidth
            };
            // Filled only when the task has a CompletedDate. The whole Completed row is added to
            // the page only in that same case, so the initial text is never displayed.
            MiracleLabel CompletedDate = new MiracleLabel
            {
                Text = "12/12/2017",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
            };

            MiracleSeparator CompletedSeparator = new MiracleSeparator
            {
                SpacingAfter = 0,
                SpacingBefore = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Color = sepColor
            };
            MiracleStackLayout CompletedLayout = new MiracleStackLayout
            {
                Spacing = 10,
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    CompletedImage,
                    CompletedCaption,
                    CompletedDate,
                }
            };

            MiracleImage TaskStatusImage = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                Source = ((Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Images/info_red.png"), Xamarin.Forms.ImageSource.FromFile("info_red"), Xamarin.Forms.ImageSource.FromFile("Images/info_red.png"))) as FileImageSource),
                WidthRequest = iconSize,
                HeightRequest = iconSize,
                VerticalOptions = LayoutOptions.Center
            };
            MiracleLabel TaskCaption = new MiracleLabel
            {
                Text = "Status",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                WidthRequest = captionWidth
            };

            // Status badge. The label text colour is paired with a per-status background set from
            // task.StatusColor at the end of the constructor. Its fixed 150×25 size with centred
            // text makes it read as a pill rather than plain text.
            status = new MiracleLabel
            {
                Text = _task.Status,
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.ButtonTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                WidthRequest = 150,
                HeightRequest = 25,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            MiracleSeparator StatusSeparator = new MiracleSeparator
            {
                SpacingAfter = 0,
                SpacingBefore = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Color = sepColor
            };
            MiracleStackLayout StatusLayout = new MiracleStackLayout
            {
                Spacing = 10,
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    TaskStatusImage,
                    TaskCaption,
                    status,
                }
            };

            // The header text uses the page background colour on a strip filled with the separator
            // colour, which gives an inverted band above the instructions.
            MiracleLabel DetailTopic = new MiracleLabel
            {
                Text = "Instructions",
                FontFamily = T.DefaultFontName,
                Font = _subtitleLabelFont,
                FontAttributes = FontAttributes.Bold,
                TextColor = backgroundColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };

            MiracleSeparator DescSep = new MiracleSeparator
            {
                SpacingAfter = 0,
                SpacingBefore = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Color = sepColor,
            };
            MiracleStackLayout DescriptionLayout = new MiracleStackLayout
            {
                Spacing = 0,
                BackgroundColor = sepColor,
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    DetailTopic,
                }
            };

            // The task description goes into an editor set as not editable. It is wrapped in a
            // scroll view below, so long instructions scroll inside the page instead of stretching
            // it.
            MiracleEditor editor = new MiracleEditor
            {
                Text = "",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                IsEditable = false
            };

            MiracleScrollView InstructinoScroll = new MiracleScrollView
            {
                Content = editor,
                Margin = new Thickness(10)
            };

            // The button text is the task's form name. The button is added only when that name is
            // non-empty, and which click handler it gets depends on the task status further down.
            MiracleButton ButtonForm = new MiracleButton
            {
                Text = task.FormName,
                Font = FontManager.FontByDevice(20, T.DefaultBoldFontName),
                BackgroundColor = T.ButtonTextColor,
                TextColor = T.ButtonColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BorderRadius = 10,
                BorderColor = T.ButtonColor,
                BorderWidth = 1
            };


            // Shown instead of the form button when the task points to a page (PageId > 0) but has
            // no form name.
            MiracleLabel lblCantOpenForm = new MiracleLabel
            {
                Text = "Form is not available. Please update your app from settings page.",
                Font = FontManager.FontByDevice(taskLabel, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.ButtonColor,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(10),
                Padding = 10

            };



            // The instructions block stacks the header strip, a separator and the scrolling
            // description. At most one of the form button or the unavailable-form notice is
            // appended after them.
            MiracleStackLayout InstructionsLayout = new MiracleStackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 5),
                Children =
                {
                    DescriptionLayout,
                    DescSep,
                    InstructinoScroll,
                }
            };
            // Example: FormName "Inspection" adds the button. FormName empty with PageId 7 adds
            // the notice. FormName empty with PageId null gives GetValueOrDefault() = 0, so
            // neither is added.
            if (!String.IsNullOrEmpty(task.FormName))
                InstructionsLayout.Children.Add(ButtonForm);
            else if (task.PageId.GetValueOrDefault() > 0)
                InstructionsLayout.Children.Add(lblCantOpenForm);

            // Action buttons exist only for tasks not yet Complete, Approved or Rejected. For
            // those tasks buttonLayout stays null and no button row is added to the page.
            if (_task.Status != "Complete" && _task.Status != "Approved" && _task.Status != "Rejected")
            {
                // Approval tasks get a pair of Approve and Reject buttons. Every other task type
                // gets a single Complete Task button. ButtonComplete_Clicked still acts only when
                // TaskType is exactly "Normal".
                if (_task.TaskType == "Approval")
                {
                    //left right down side buttons
                    var btn = new MiracleButton
                    {
                        Text = _task.Status == "Approved" ? "Task Approved" : "Approve",
                        Font = FontManager.FontByDevice(20, T.DefaultBoldFontName),
                        BackgroundColor = T.ButtonTextColor,
                        TextColor = Color.FromHex("#34A853"),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        BorderRadius = 10,
                        BorderColor = Color.FromHex("#34A853"),
                        BorderWidth = 1
                    };

                    // Approve and Reject are wired to separate handlers, each of which checks the
                    // task type and status again before raising its event.
                    btn.Clicked += ButtonApprove_Clicked;


                    var btn2 = new MiracleButton
                    {
                        Text = _task.Status == "Rejected" ? "Task Rejected" : "Reject",
                        Font = FontManager.FontByDevice(20, T.DefaultBoldFontName),
                        BackgroundColor = T.ButtonTextColor,
                        TextColor = T.ButtonColor,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        BorderRadius = 10,
                        BorderColor = T.ButtonColor,
                        BorderWidth = 1
                    };

                    btn2.Clicked += ButtonReject_Clicked;

                    // Approve and Reject sit side by side with 20 units between them and share the
                    // row width through FillAndExpand.
                    buttonLayout = new MiracleStackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.End,
                        Spacing = 20,
                        Children =
                        {
                            btn,btn2
                        }
                    };
                }
                else
                {
                    //Bottom Completed button
                    var btn = new MiracleButton
                    {
                        Text = _task.Status == "Complete" ? "Task Completed" : "Complete Task",
                        Font = FontManager.FontByDevice(20, T.DefaultBoldFontName),
                        BackgroundColor = T.ButtonTextColor,
                        TextColor = Color.FromHex("#34A853"),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        Margin = 20,
                        BorderRadius = 10,
                        BorderColor = Color.FromHex("#34A853"),
                        BorderWidth = 1
                    };

                    btn.Clicked += ButtonComplete_Clicked;

                    // The single Complete button is added after construction rather than through
                    // the initializer; the result is the same one-child horizontal row.
                    buttonLayout = new MiracleStackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.End,
                    };
                    buttonLayout.Children.Add(btn);
                }
            }


            // Root stack in display order: the name header and separator, then the Assigned and
            // Due rows. The optional Completed row, the Status row, the instructions and the
            // optional buttons follow.
            var items = new MiracleStackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 0, 10, 0),
                Spacing = 10,
                Margin = new Thickness(0, 20, 0, 20),
                Children =
                {
                    TaskNameLayout,
                    new MiracleSeparator { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, Color = sepColor },
                    AssignedLayout,
                    AssignedSeparator,
                    StartLayout,
                    StartSeparator,
                }
            };
            // The Completed row and its separator go in only when a completion date exists, so
            // open tasks show just the Assigned and Due rows.
            if (_task.CompletedDate != null)
            {
                items.Children.Add(CompletedLayout);
                items.Children.Add(CompletedSeparator);
            }
            items.Children.Add(StatusLayout);
            items.Children.Add(StatusSeparator);
            items.Children.Add(InstructionsLayout);
            // buttonLayout is null for tasks that were already finished, so no empty row is added.
            if (buttonLayout != null)
                items.Children.Add(buttonLayout);


            // RefreshUI later casts Content back to MiracleStackLayout to remove the button row,
            // so the root must stay this stack.
            Content = items;
            #endregion Content

            // For a finished task, a tap on the form button shows an "already" toast instead of
            // opening the form, because the form should not be reopened after Complete, Approved
            // or Rejected.
            if (_task.Status != "Complete" && _task.Status != "Approved" && _task.Status != "Rejected")
                ButtonForm.Clicked += ButtonForm_Clicked;
            else
                ButtonForm.Clicked += ButtonForm_ClickedCompleted;

            LabelTaskName.Text = task.TaskName;
            editor.Text = task.TaskDescription;
            // AssignedDate and TargetDate must both be set: reading .Value on an empty nullable
            // throws InvalidOperationException and the page is never built. CompletedDate, by
            // contrast, is checked first.
            AssignedDate.Text = task.AssignedDate.Value.ToString("dd/MM/yyyy");
            StartDate.Text = task.TargetDate.Value.ToString("dd/MM/yyyy");
            if (task.CompletedDate != null)
            {
                CompletedDate.Text = task.CompletedDate.Value.ToString("dd/MM/yyyy");
            }

            // Sets the status text again, together with its per-status background colour.
            // RefreshUI repeats these two assignments each time the page appears.
            status.Text = task.Status;
            status.BackgroundColor = task.StatusColor;
        }

        /// <summary>
        /// Handler for a finished task's form button. The toast message takes the current status,
        /// for example "Task Already Approved", and is shown for 2000 ms.
        /// </summary>
        private async void ButtonForm_ClickedCompleted(object sender, EventArgs e)
        {
            await UIUtils.ShowToastAsync("Task Already " + _task.Status, "You cannot open this form as the task has already been  " + _task.Status, Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, 2000);

        }

        /// <summary>
        /// Opens the task's linked page with a PageContext that carries the task id and form entity
        /// values. Nothing happens when the task has no PageId or nobody subscribed to OnOpenPage.
        /// </summary>
        private async void ButtonForm_Clicked(object sender, EventArgs e)
        {
            if (_task.PageId != null && OnOpenPage != null)
            {
                var page = AppController.GetInstance().FindPage(_task.PageId.Value);

                // The page opens only if the user's permissions on the found page allow both
                // Enabled and Visible. If either flag is false, a denial toast is shown and the
                // method returns before PageContext is touched.
                if (!BraraTor.Security.PermissionManager.GetAllowedPermissionTypes(page.Permissions, PageContext)[MMPServiceClient.PermissionType.Enabled] || !BraraTor.Security.PermissionManager.GetAllowedPermissionTypes(page.Permissions, PageContext)[MMPServiceClient.PermissionType.Visible])
                {
                    await UIUtils.ShowToastAsync("Access Denied", "You don't have permission to access this page.", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, 2000);
                    return;
                }

                // PageContext is created lazily on the first tap. Later taps reuse it, which is
                // why the key additions below check for existing keys first.
                if (PageContext == null)
                    PageContext = new BraraTor.Data.Bindings.PageContext();

                // The Contains check keeps a second tap from adding "TaskID" twice.
                if (!PageContext.Out.Keys.Contains("TaskID"))
                    PageContext.Out.Add(new KeyValuePair<string, object>("TaskID", _task.ID));

                // formEntities holds JSON for a dictionary of string keys to integers. Each key is
                // lower-cased before use, for example {"OrderId": 5} becomes the entry "orderid" →
                // 5. If two keys differ only by case, the first one added wins, because the second
                // is then found by the Contains check.
                if (_task.formEntities != null)
                {
                    var keys = DOUtils.DeserializeJSON<Dictionary<string, int>>(_task.formEntities);


                    foreach (var d in keys.Keys)
                    {
                        if (!PageContext.Out.Keys.Contains(d.ToLower()))
                            PageContext.Out.Add(new KeyValuePair<string, object>(d.ToLower(), keys[d]));

                    }
                }


                // The whole task object is passed as the selected item as well, so the opened page
                // gets more than the individual keys above.
                PageContext.Out.SelectedItem = _task;
                // Awaited so the page id and context are handed over before this handler finishes;
                // the Boolean result is not used.
                await OnOpenPage(_task.PageId.Value, PageContext);
            }
        }

        //button completed
        private async void ButtonComplete_Clicked(object sender, EventArgs e)
        {

            // Acts only for a non-Complete task of type "Normal" with an OnCompleteTask
            // subscriber. Otherwise the tap does nothing, so a Complete button shown for another
            // non-Approval type has no effect.
            if (_task.Status != "Complete" && _task.TaskType == "Normal" && OnCompleteTask != null)
            {
                // Completing requires a network connection. Offline, only a warning toast is
                // shown, and the event is not raised.
                if (Reachability.IsConnected())
                {
                    var dialog = Resolver.Resolve<IDialogs>();

                    // The loader stays up while the subscriber's work is awaited and is hidden
                    // before the result is checked, so it is gone in both the success and the
                    // error branch.
                    dialog.ShowLoader("Completing Task", "Working...", -1);
                    var result = await OnCompleteTask(_task);


                    dialog.HideLoader();
                    // The status string is compared in lower case, so "Success" and "SUCCESS" also
                    // count. Any other value shows the result's error message in a warning toast.
                    if (result.statusResult.ToLower() == "success")
                    {
                        // On success the page closes instead of refreshing. The status badge is
                        // not redrawn here; RefreshUI does that for whatever page appears next.
                        await CloseNow();

                    }
                    else
                        await UIUtils.ShowToastAsync("Error", result.error.Message, Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, 2000);

                    dialog = null;
                }
                else
                {

                    await UIUtils.ShowToastAsync("Error", "You must be connected to the internet in order to complete the task", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, 2000);
                }
            }

        }

        //button approve
        private async void ButtonApprove_Clicked(object sender, EventArgs e)
        {
            // Same flow as completing, but guarded for an Approval task not already Approved, and
            // it raises OnApproveTask.
            if (_task.Status != "Approved" && _task.TaskType == "Approval" && OnApproveTask != null)
            {
                if (Reachability.IsConnected())
                {
                    var dialog = Resolver.Resolve<IDialogs>();

                    // Loader text differs per action so the user sees which request is pending.
                    dialog.ShowLoader("Approving Task", "Working...", -1);
                    var result = await OnApproveTask(_task);


                    dialog.HideLoader();
                    // As with completing, only a case-insensitive "success" closes the page;
                    // otherwise the error message from the result is toasted for 2000 ms.
                    if (result.statusResult.ToLower() == "success")
                    {
                        await CloseNow();

                    }
                    else
                        await UIUtils.ShowToastAsync("Error", result.error.Message, Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, 2000);

                    dialog = null;
                }
                else
                {

                    await UIUtils.ShowToastAsync("Error", "You must be connected to the internet in order to approve the task", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, 2000);
                }
            }

        }
        //button reject
        private async void ButtonReject_Clicked(object sender, EventArgs e)
        {
            // Mirror of the approve handler for rejection: it requires an Approval task not
            // already Rejected and an OnRejectTask subscriber.
            if (_task.Status != "Rejected" && _task.TaskType == "Approval" && OnRejectTask != null)
            {
                if (Reachability.IsConnected())
                {
                    var dialog = Resolver.Resolve<IDialogs>();

                    dialog.ShowLoader("Rejecting Task", "Working...", -1);
                    var result = await OnRejectTask(_task);


                    dialog.HideLoader();
                    // A successful rejection closes the page, and a failure leaves it open with
                    // the buttons still in place so the user can retry.
                    if (result.statusResult.ToLower() == "success")
                    {
                        await CloseNow();

                    }
                    else
                        await UIUtils.ShowToastAsync("Error", result.error.Message, Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, 2000);

                    dialog = null;
                }
                else
                {

                    await UIUtils.ShowToastAsync("Error", "You must be connected to the internet in order to reject the task", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, 2000);
                }
            }

        }
        /// <summary>
        /// Teardown when the base page is destroyed. The icon is released, and the PageContext
        /// built by ButtonForm_Clicked is disposed and cleared, so a later form tap would build a
        /// fresh one.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            Icon = null;

            if (PageContext != null)
                PageContext.Dispose();
            PageContext = null;
        }

        /// <summary>
        /// Redraws the status badge from the current _task state. When the status has become
        /// terminal, the action buttons row is also removed from the root stack.
        /// </summary>
        private void RefreshUI()
        {
            status.Text = _task.Status;
            status.BackgroundColor = _task.StatusColor;

            if (buttonLayout != null)
            {
                // Only the three terminal statuses remove the row. Setting buttonLayout to null
                // afterwards means later calls skip the removal and ButtonForm keeps its original
                // click handler.
                if (_task.Status == "Complete" || _task.Status == "Approved" || _task.Status == "Rejected")
                {
                    ((Content as MiracleStackLayout).Children).Remove(buttonLayout);
                    buttonLayout = null;
                }
            }
        }

        /// <summary>
        /// RefreshUI runs on every appearance, including the first, so changes made to the shared
        /// TaskDO while another page was on top show when the user returns.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            RefreshUI();
        }

        void pendingDOs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
