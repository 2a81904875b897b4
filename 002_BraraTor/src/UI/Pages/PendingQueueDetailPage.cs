/*
 * Builds a read-only detail screen for one queued form submission: a status icon and label, the
 * title, a progress percentage, the queued and sync dates, uploaded versus total attachments, the
 * tracking ID and any fatal error text. The constructor builds the whole view tree once from the
 * given PendingSubmissionDO and then leaves it unchanged. When the submission has a fatal error
 * retried at least three times, it shows one of two actions. One is a resolve button, shown when
 * errorDetail asks for it, which opens ResolveProblemPage and passes that page's events on to this
 * page's events. The other is a support button that runs CreateSupportTicket, which re-uploads
 * pending files, sends a ticket with the submission's details, marks the submission through
 * OnSavePendingDO and closes the page. Callers should set loginToken and subscribe to the events
 * before the user taps either button, because both are read only at that point.
 */
using System;
using System.Threading.Tasks;
using BraraTor.BL;
using BraraTor.Config;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Platform;
using BraraTor.Transport;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Theme;
using BraraTor.UI.Utils;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using Xamarin.Forms.Internals;
using XLabs.Ioc;
using Newtonsoft.Json;
using System.Linq;

namespace BraraTor.UI.Pages
{
	/// <summary>
	/// Detail page for a single pending submission; GetPendingDOStatus and GetPendingDOStatusImage
	/// are static, so the status rules they apply can also be used without building the page.
	/// </summary>
	public class PendingQueueDetailPage : MiracleContentPage
    {
        /// <summary>
        /// Only raised when ResolveProblemPage raises its own submit event; the handler is awaited,
        /// so it must return a task.
        /// </summary>
        public event PendingQueueOptionHandler OnSubmitPendingDO;
        /// <summary>
        /// Like OnSubmitPendingDO, this only passes on the cancel event from ResolveProblemPage.
        /// </summary>
        public event PendingQueueOptionHandler OnCancelPendingDO;
        /// <summary>
        /// Raised by CreateSupportTicket after a ticket is sent, so the subscriber can store the
        /// changed SupportTicketCreate flag.
        /// </summary>
        public event PendingQueueOptionHandler OnSavePendingDO;

        /// <summary>
        /// Set early in the constructor; SettingSeparator reads it, so every SettingSeparator call
        /// must come after that assignment.
        /// </summary>
        private Color separatorColor;

        /// <summary>
        /// Read when the resolve button is tapped and when a ticket is sent, not at construction,
        /// so assigning it after creating the page still takes effect.
        /// </summary>
        public string loginToken = "";

        public AppMetaDataDO metaData;

        public PendingQueueDetailPage(PendingSubmissionDO pendingDO)
        {
            var TextFont = FontManager.FontByDevice(14, T.DefaultBoldFontName);
            var EditTextFont = FontManager.FontByDevice(14, T.DefaultFontName);

            var DescriptionFont = FontManager.FontByDevice(12, T.DefaultFontName);
            var PlaceholderFont = FontManager.FontByDevice(12, T.DefaultFontName);
            var SmallFont = FontManager.FontByDevice(10, T.DefaultFontName);

            // This local hides the page's own BackgroundColor property; it colours the scroll
            // content and is also the text colour of the DETAILS heading.
            var BackgroundColor = T.BackgroundColor;
            var TextFontSize = 18;

            var AccentColor = T.AccentColor;
            var NormalTextColor = T.NormalTextColor;
            var DarkTextColor = T.DarkTextColor;
            var LightTextColor = T.LightTextColor;
            var SmallTextColor = Color.Black;

            var DefaultFontFamily = T.DefaultFontName;
            var DefaultBoldFontFamily = T.DefaultBoldFontName;
            separatorColor = T.DarkSeparatorColor;

            var progressImg = new Image
            {
                WidthRequest = 36,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = GetPendingDOStatusImage(pendingDO)
            };

            var progressLabel = new MiracleLabel
            {
                Font = FontManager.FontByDevice(10, DefaultBoldFontFamily),
                TextColor = DarkTextColor,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = GetPendingDOStatus(pendingDO)
            };

            var progressStackLayout = new StackLayout
            {
                Padding = new Thickness(10, 10, 5, 5),
                Orientation = StackOrientation.Vertical,
                Children =
                {
                        progressImg,
                        progressLabel
                }
            };

            // Partial submissions get " [Partial]" added to the title.
            var titleLabel = new MiracleLabel
            {
                Text = pendingDO.PageTitle + (pendingDO.PartialSubmission ? " [Partial]" : ""),
                Font = FontManager.FontByDevice(TextFontSize, DefaultBoldFontFamily),
                TextColor = AccentColor,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var titleStackLayout = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    titleLabel
                }
            };

        	// Shown under the "Created: " caption. It uses QueuedOn, or CreatedOn when QueuedOn
        	// was never set (DateTime.MinValue), and is shown in local time in the theme's medium
        	// format.
        	var queuedOn = new MiracleLabel
			{
			    Text = string.Format("{0}", pendingDO.QueuedOn == DateTime.MinValue ? pendingDO.CreatedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat) : pendingDO.QueuedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat)),
			    TextColor = NormalTextColor,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Font = FontManager.FontByDevice(13, DefaultBoldFontFamily),
				HorizontalOptions = LayoutOptions.Start
			};

			var createdSub = new MiracleLabel
			{
				Text = "Created: ",
				TextColor = SmallTextColor,
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Font = TextFont
			};

			// Despite its name, this label shows SyncedOn and sits under the "Submitted:/Last
			// Attempted:" caption. A SyncedOn equal to the default DateTime shows "Never".
			var createdDate = new MiracleLabel
			{
				Text = pendingDO.SyncedOn.ToLocalTime() != new DateTime().ToLocalTime() ? pendingDO.SyncedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat) : "Never",
				TextColor = NormalTextColor,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Font = FontManager.FontByDevice(13, DefaultBoldFontFamily),
				HorizontalOptions = LayoutOptions.Start
			};

			// The caption reads "Submitted: " once the submission is synced and "Last Attempted: "
			// before that, matching the SyncedOn value shown beneath it.
			var syncedDate = new MiracleLabel
			{
                Text = pendingDO .Synced? "Submitted: " : "Last Attempted: ",
				TextColor = SmallTextColor,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Font = TextFont,
                FontAttributes = FontAttributes.Bold,
			};

			var filesCount = new MiracleLabel
			{
				Text = "Attachments Uploaded: ",
				TextColor = SmallTextColor,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Font = TextFont
			};

			// Shows completed over total attachments, for example 2 of 5 uploaded gives "2/5".
			var pendingFilesCount = new MiracleLabel
			{
				Text = pendingDO.CompletedFilesCount.ToString() + "/" + pendingDO.FilesCount.ToString(),
				TextColor = NormalTextColor,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Font = FontManager.FontByDevice(13, DefaultBoldFontFamily),
				HorizontalOptions = LayoutOptions.Start
			};

            var attachedFileId = new MiracleLabel
            {
                Text = "Total Attachments: " + pendingDO.FilesCount.ToString(),
                TextColor = NormalTextColor,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Font = TextFont
            };

			var trackingId = new MiracleLabel
			{
                Text = "ID: " + pendingDO.TrackingID,
				TextColor = NormalTextColor,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Font = TextFont
			};

            MiracleLabel partialListLabel = new MiracleLabel
            {
                TextColor = NormalTextColor,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Font = FontManager.FontByDevice(13, DefaultBoldFontFamily),
                IsVisible = pendingDO.PartialSubmission
            };

            string partialListText = "Partial List: ";

            if(pendingDO.PartialList != null)
            {
                partialListText += String.Join(", ", pendingDO.PartialList);
            }

            partialListLabel.Text = partialListText;

            var progressRight = new MiracleStackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = 5,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Spacing = 2,
				Children = { progressStackLayout, titleStackLayout }
			};

			var submissionProgressLabel = new MiracleLabel
			{
				Text = "Submission Progress: ",
				TextColor = SmallTextColor,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Font = TextFont,
                FontAttributes = FontAttributes.Bold
			};

			// Progress is multiplied by 100 and formatted with the default ToString, so a Progress
			// of 0.25 is shown as "25%".
			var percentageLabel = new MiracleLabel
			{
				Text = (pendingDO.Progress * 100).ToString() + "%",
				BackgroundColor = Color.Transparent,
				TextColor = NormalTextColor,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				Padding = 3.0f,
				VerticalOptions = LayoutOptions.EndAndExpand,
                Font = FontManager.FontByDevice(13, DefaultBoldFontFamily),
			};

			// A fixed-height grey strip that holds only the percentage text; its size does not
			// depend on Progress.
			var progressBarContainer1 = new MiracleStackLayout
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.LightGray,
				HeightRequest = 25,
				Padding = new Thickness(5, 5, 0, 0),
				Children = { percentageLabel },
			};

			var progressLayout = new MiracleStackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(5, 5, 5, 5),
				Spacing = 2,
				Children = { submissionProgressLabel, progressBarContainer1 },
			};

			var createdDateStack = new MiracleStackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(5, 5, 5, 5),
				Children = { createdSub, queuedOn },
			};

			var syncedDateStack = new MiracleStackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(5, 5, 5, 5),
				Children = { syncedDate, createdDate },
			};

			var filesCountStack = new MiracleStackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(5, 5, 5, 5),
				Children = { filesCount, pendingFilesCount },
			};

			var trackingIdStack = new MiracleStackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(5, 5, 5, 5),
				Children = { trackingId },
			};

			// Error block inside the resolve section; the second label falls back to "None" when
			// FatalError is null or empty.
			var errorStack = new MiracleStackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
        		Padding = new Thickness(5, 5, 5, 5),
				Children = {
					new MiracleLabel {
						Text = "We have a problem! ",
						TextColor = T.ErrorTextColor,
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						Font = TextFont,
						LineBreakMode = LineBreakMode.WordWrap,
					},
					new MiracleLabel {
						Text = string.IsNullOrEmpty(pendingDO.FatalError) ? "None" : pendingDO.FatalError,
						TextColor = NormalTextColor,
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.FillAndExpand,
                        Font = FontManager.FontByDevice(13, DefaultFontFamily),
                         FontTypeFace = DefaultFontFamily,
						LineBreakMode = LineBreakMode.WordWrap,
					},
				},
			};

			// Tablets get a slightly taller button height than phones.
			int iHeight = 40;
			if(Device.Idiom == TargetIdiom.Tablet) {
				iHeight = 45;	
			}

			// OnPlatform takes iOS, Android and Windows Phone values in that order, so only iOS
			// uses the idiom-based height: 40 or 45 on iOS, 40 on Android, 55 on Windows Phone.
			var resolveButtonHeight = Device.OnPlatform<int>(iHeight, 40, 55);

			// Hidden by default; the block below makes it visible and attaches its click handler
			// only when the submission's error details ask for it.
			var resolveButton = new MiracleButton
			{
				Text = "Resolve Problem",
				TextColor = T.AccentTextColor,
				BackgroundColor = T.AccentColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				StyleId = "btnResolveProblemId",
				AutomationId = "btnResolveProblemId",
				BorderRadius = 8,
				HeightRequest = resolveButtonHeight,
				Font = DescriptionFont,
				IsVisible = false,
			};

            // Hidden by default; shown further down only when the resolve button is not shown for
            // a fatal error retried at least three times.
            var supportTicketButton = new MiracleButton
            {
                Text = "Get help from Telranix Transform support team",
                TextColor = T.AccentTextColor,
                BackgroundColor = T.AccentColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                StyleId = "btnMiracleSupportTeamId",
                AutomationId = "btnMiracleSupportTeamId",
                BorderRadius = 8,
                HeightRequest = resolveButtonHeight,
                Font = DescriptionFont,
                IsVisible = false,
            };

            // Sends a ticket for the submission this page was built from. Unlike the ticket path
            // from ResolveProblemPage, this one does not check that the server is reachable first.
            supportTicketButton.Clicked += async (sender, e) =>
            {
                await CreateSupportTicket(pendingDO);
            };

            // The whole error section starts hidden and is made visible later whenever
            // HasFatalError is true, whether or not either button is shown.
            var resolveStackLayout = new MiracleStackLayout
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
        		Orientation = StackOrientation.Vertical,
				Padding = new Thickness(5, 5, 5, 5),
                Spacing = 10,
                IsVisible = false,
				Children = {
                    SettingSeparator(),
                    errorStack,
					resolveButton,
                    supportTicketButton
				},
			};

            // Records whether the resolve button was enabled, so that the support button is only
            // shown when the resolve button is not.
            var resolveButtonShown = false;

			// The resolve button needs a fatal error, at least three retries and an unsynced
			// submission; for example, FatalRetryCount 2 never shows it.
			if (pendingDO.HasFatalError && pendingDO.FatalRetryCount >= 3 && !pendingDO.Synced)
			{
				if (pendingDO.errorDetail != null && pendingDO.errorDetail.Count > 0)
				{
					// The key "resolvebuttonshow" is matched without regard to case, so
					// "ResolveButtonShow" also counts.
					if (pendingDO.errorDetail.Keys.Any(f => f.ToLower() == "resolvebuttonshow"))
					{
						// The first matching key's value goes through Convert.ToBoolean; only a
						// value that converts to true shows the button.
						if (Convert.ToBoolean(pendingDO.errorDetail.FirstOrDefault(f => f.Key.ToLower() == "resolvebuttonshow").Value))
						{
							resolveButton.IsVisible = true;
                            resolveButtonShown = true;
							// The handler is attached once, during construction, so later changes
							// to pendingDO do not change whether the button works.
							resolveButton.Clicked += (sender, e) =>
							{
								// Each tap builds a new ResolveProblemPage and copies the current
								// loginToken into it.
								var resolveProblemPage = new ResolveProblemPage(pendingDO);
								resolveProblemPage.loginToken = loginToken;
								// The action given to the resolve page pops the top page off this
								// page's navigation stack.
								resolveProblemPage.action = ()=>
								{
									Navigation.PopAsync();
								};
								// Passes the submission from the resolve page to this page's
								// subscribers, if any; with no subscribers nothing happens.
								resolveProblemPage.OnSubmitPendingDO += async (submissionDO) =>
								{
									if (OnSubmitPendingDO != null)
										await OnSubmitPendingDO(submissionDO);
								};

                                resolveProblemPage.OnCancelPendingDO += async (submissionDO) =>
                                {
                                    if (OnCancelPendingDO != null)
                                        await OnCancelPendingDO(submissionDO);
                                };

                                // Ticket requests from the resolve page are sent only when the
                                // server is reachable; otherwise a four-second warning toast is
                                // shown and nothing is sent.
                                resolveProblemPage.OnSubmitSupportTicketDO += async (submissionDO) =>
                                {

                                    if (!Reachability.IsServerReachable())
                                    {
                                        await UIUtils.ShowToastAsync("", "Unable to process request. Please check your internet connection and try again.", ToastNotificationType.Warning, 4000);
                                    }
                                    else
                                    {
                                        await CreateSupportTicket(submissionDO);    
                                    }

                                };
								
								// The push is not awaited, so the click handler returns at once.
								Navigation.PushAsync(resolveProblemPage);
							};
						}
					}
				}
			}

            // Unlike the resolve condition, this one does not check Synced: a synced submission
            // that still has HasFatalError with three retries also gets the support button.
            if(!resolveButtonShown && pendingDO.HasFatalError && pendingDO.FatalRetryCount >= 3)
            {
                supportTicketButton.IsVisible = true;  
            }

			// Section heading drawn in the page background colour on a separator-coloured strip,
			// so it looks like light text on a dark band.
			var Details = new MiracleLabel
			{
				Text = "DETAILS",
				FontFamily = T.DefaultFontName,
				Font = TextFont,
				FontAttributes = FontAttributes.Bold,
				TextColor = BackgroundColor,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 2, 0, 0),
			};

			var AboutSeparator = new MiracleSeparator
			{
				SpacingAfter = 0.0,
				SpacingBefore = 0.0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				Color = separatorColor
			};

			var AccountComponents = new MiracleStackLayout
			{
				Spacing = 0.0,
				BackgroundColor = separatorColor,
				Padding = new Thickness(5, 0, 5, 0),
				HorizontalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Start,
				Children = {
					Details
				},
			};

			var AccountSection = new MiracleStackLayout
			{
				Spacing = 0.0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(0, 10, 0, 0),
				Children = {
					AccountComponents,
					AboutSeparator
				},
			};

			// With FatalRetryCount below three, the section still appears and shows the separator
			// and error text, but neither button.
			if (pendingDO.HasFatalError)
			{
                resolveStackLayout.IsVisible = true;
			}

        	// The page's single scrolling column, listed in display order: status and title, error
        	// section, DETAILS heading, progress, then the dates, counts and tracking ID, with
        	// separators between them.
        	MiracleScrollView scrollView = new MiracleScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = ScrollOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Content = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 1,
					Children = {
						new StackLayout
						{
							Orientation = StackOrientation.Vertical,
                            VerticalOptions = LayoutOptions.StartAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Padding = new Thickness(5, 5, 5, 5),
                            Spacing = 10,
							Children = {
								progressRight,
                                resolveStackLayout,
                                AccountSection,
                                progressLayout,
                                SettingSeparator(),
                                createdDateStack,
                                SettingSeparator(),
                                syncedDateStack,
                                SettingSeparator(),
                                filesCountStack,
                                SettingSeparator(),
                                trackingIdStack,
                                SettingSeparator()
					        }
						}
					},
					BackgroundColor = BackgroundColor,
				},
                StyleId = "scrollViewId",
                AutomationId = "scrollViewId",
			};

			Title = "Details";
			Content = scrollView;
        }

		/// <summary>
		/// A new separator is made on each call because a view can belong to only one parent
		/// layout; its colour comes from separatorColor.
		/// </summary>
		private XLabs.Forms.Controls.Separator SettingSeparator()
		{
			return new XLabs.Forms.Controls.Separator()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = separatorColor,
				HeightRequest = 0.5
			};
		}

		/// <summary>
		/// Synced takes priority over any error. An unsynced fatal error is "Warning" below three
		/// retries and "Error" from three on; everything else is "Pending".
		/// </summary>
		public static string GetPendingDOStatus(PendingSubmissionDO pendingDO)
		{
			var status = "";

			if (pendingDO.Synced)
			{
				status = "Synced";
			}
			else if (pendingDO.HasFatalError)
			{
				if (pendingDO.FatalRetryCount < 3)
				{
					status = "Warning";
				}
				else
				{
					status = "Error";
				}
			}
			else
			{
				status = "Pending";
			}

			return status;
		}

		/// <summary>
		/// Picks the file name with the same rules as GetPendingDOStatus and adds "_partial" for
		/// partial submissions. For example, an unsynced submission with a fatal error, five
		/// retries and a partial flag uses "submission_error_partial".
		/// </summary>
		public static ImageSource GetPendingDOStatusImage(PendingSubmissionDO pendingDO)
		{
			string file = "";
			ImageSource image = "";

			if (pendingDO.Synced)
			{
				file = "submission_success";
			}
			else if (pendingDO.HasFatalError)
			{
				if (pendingDO.FatalRetryCount < 3)
				{
					file = "submission_warning";
				}
				else
				{
					file = "submission_error";
				}
			}
			else
			{
				file = "submission_pending";
			}

            if(pendingDO.PartialSubmission)
            {
                file += "_partial";
            }

			// iOS and Windows Phone load "Images/<name>.png", while Android loads the bare name
			// with no folder or extension.
			image = Device.OnPlatform<ImageSource>(ImageSource.FromFile("Images/" + file + ".png"), ImageSource.FromFile(file), ImageSource.FromFile("Images/" + file + ".png"));

			return image;
		}

		/// <summary>
		/// Sends a support ticket for the submission, or only shows a notice if one was already
		/// created. Any exception in the outer try hides the loader and is shown as a 20-second
		/// warning toast.
		/// </summary>
		public async Task CreateSupportTicket(PendingSubmissionDO pendingDO)
		{
			string error = "";
			try
			{
				// A submission already marked with SupportTicketCreate only gets an informational
				// dialog; no request is sent.
				if (pendingDO.SupportTicketCreate)
				{
					await Resolver.Resolve<IDialogs>().Prompt("", "We have a ticket against this form submission in our queue. Our agent will get in touch as soon as possible.", "OK");
				}
				else
				{
					// Shows a loader that stays up until the ticket has been sent or an error is
					// caught.
					await this.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Working...", -1));

					try
					{
						// Rebuilds the submission's data and then tries to upload every pending
						// file. Any failure here is swallowed, so the ticket is still sent even if
						// the uploads fail.
						await pendingDO.RebuildData();

						foreach (int index in pendingDO.DataDO.PendingFiles.Keys)
						{
							// The files for each index are copied into a HashSet first. Equal
							// FileData entries are therefore uploaded only once, and the loop
							// walks the copy rather than the stored collection.
							var files = new System.Collections.Generic.HashSet<FileData>(pendingDO.DataDO.PendingFiles[index]);
							foreach (var fileData in files)
							{
								await AppController.GetInstance().UploadFile(fileData, pendingDO.TrackingID, true);
							}
						}
					}
					catch { }

					var client = ServiceClientFactory.getClient();
					var deviceInfo = Resolver.Resolve<IDeviceInfo>();

                    // Ticket payload. The createdOn and syncedOn values use the same fallback
                    // rules as the date labels on the page, and progress is sent as a percentage.
                    var options = new System.Collections.Generic.Dictionary<string, object>();

                    options.Add("fatalError", pendingDO.FatalError);
                    options.Add("filesCount", pendingDO.FilesCount);
                    options.Add("completedFilesCount", pendingDO.CompletedFilesCount);
                    options.Add("pendingFilesCount", pendingDO.PendingFilesCount);
                    options.Add("progress", pendingDO.Progress * 100f);
                    options.Add("createdOn", ((object)(pendingDO.QueuedOn == DateTime.MinValue ? pendingDO.CreatedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat) : pendingDO.QueuedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat))).ToString());
                    options.Add("syncedOn", ((object)(pendingDO.SyncedOn.ToLocalTime() != new DateTime().ToLocalTime() ? pendingDO.SyncedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat) : "Never")).ToString());
                    options.Add("formName", pendingDO.PageTitle);
                    options.Add("formVersion", pendingDO.PageVersion);
                    options.Add("appVersion", AppShellConfig.Settings.VersionName);
                    options.Add("platform", Xamarin.Forms.Device.RuntimePlatform);
                    options.Add("device", deviceInfo.OperatingSystem);
                    options.Add("stackTrace", pendingDO.StackTrace);
                    // The whole submission object is serialized to JSON and attached.
                    options.Add("attachedData", JsonConvert.SerializeObject(pendingDO));
                    options.Add("logs", pendingDO.Logs);
                    options.Add("trackingID", pendingDO.TrackingID);

					// Uses the loginToken as it stands at the time of the call.
					await client.CreateSupportTicket("", pendingDO.AppID, options, loginToken);

					// SupportTicketCreate is set only when a save handler is subscribed. Without
					// one, the flag stays false and a later call sends another ticket.
					if (OnSavePendingDO != null)
					{
						pendingDO.SupportTicketCreate = true;
						await OnSavePendingDO(pendingDO);
					}

					// The loader is hidden before the page is popped, and the success toast is
					// shown last.
					await this.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().HideLoader());

					await Navigation.PopAsync();

                    await UIUtils.ShowToastAsync("",
                        "Your support ticket has been successfully submitted. Our agent will get in touch as soon as possible.",
                        ToastNotificationType.Success, 2000);
				}
			}
			catch (Exception e)
			{
				// Hides the loader on failure without awaiting it; the message is kept for the
				// finally block.
				Device.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().HideLoader());
				error = e.Message;
			}
			finally
			{
				// A toast appears only when an exception was caught; the already-created path and
				// successful sends leave error empty.
				if (!string.IsNullOrEmpty(error))
				{
                    await UIUtils.ShowToastAsync("", error, ToastNotificationType.Warning, 20000);
				}
			}
		}
	}
}
