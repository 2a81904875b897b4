using System;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Logging;
using BraraTor.UI.Pages;
using XLabs.Ioc;
using BraraTor.UI.Utils;
using BraraTor.UI.Controls;
using BraraTor.UI.Base;
using BraraTor.Data.DO;
using BraraTor.Data.Repositories;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Miracle.Expressions;
using BraraTor.Data.Models;
using BraraTor.MMPServiceClient;
using BraraTor.UI;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Triggers;
using XLabs.Platform.Services;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Plugin.Connectivity;
using BraraTor.UI.Utils.Validation;
using Miracle.Log;
using BraraTor.BL.Utils;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using BraraTor.Exceptions;
using Miracle.Extensions;
using BraraTor.UI.Pages.Settings;
using Plugin.Media;
using XLabs.Ioc;
using BraraTor.Data.Bindings;
using Microsoft.AppCenter.Crashes;
using TChart.Controls;
using BraraTor.BL.Triggers;

namespace BraraTor.BL
{
	public partial class AppController
	{
		private void SetTestPage()
		{
			var topStackLayout = new MiracleStackLayout();

			topStackLayout.Children.Add(new MiracleLabel { Text = "Testing 123", TextColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start });
			topStackLayout.Children.Add(new MiracleRepeater
			{
				ItemsSource = new List<Dictionary<string, string>>
				{
					new Dictionary<string, string>
					{
						{ "test1", "Test Value1" },
						{ "test2", "Test Value5" }
					},
					new Dictionary<string, string>
					{
						{ "test1", "Test Value2" },
						{ "test2", "Test Value6" }
					},
					new Dictionary<string, string>
					{
						{ "test1", "Test Value3" },
						{ "test2", "Test Value7" }
					},
					new Dictionary<string, string>
					{
						{ "test1", "Test Value4" },
						{ "test2", "Test Value8" }
					},
				},
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start
			});

			topStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			topStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			topStackLayout.Orientation = StackOrientation.Vertical;

			var page = new MiracleContentPage();
			page.Content = topStackLayout;
			page.BackgroundColor = Color.White;

			SetMainPage(page);
		}


		/// <summary>
		/// Runs the whole submission on a worker thread; every UI call inside goes back through
		/// BeginInvokeOnMainThread. The loader starts with -1 and then switches to a progress value
		/// once attachments upload.
		/// </summary>
		async Task SubmitTaskAsy(PendingSubmissionDO submissionDO)
		{
			var dialogs = Resolver.Resolve<IDialogs>();
			Device.BeginInvokeOnMainThread(() =>
			{
				dialogs.ShowLoader("Submitting", string.Format("{0}", ""), -1);
			});

			await Task.Run(async () =>
			{

				var taskDAO = Resolver.Resolve<ITaskDAO>();
				var attachmentDAO = Resolver.Resolve<IAttachmentDAO>();
				var ds = Resolver.Resolve<IDataService>();

				var taskDO = submissionDO.GetTaskDO();
				var attachmentDOs = taskDAO.GetAttachmentDOs(submissionDO.Id);

				// Every status is marked unsynced before posting, so the server gets the whole
				// status list with this submission.
				foreach (var taskStatus in taskDO.TaskStatuses)
				{
					taskStatus.Synced = false;
				}

				// Only attachments not yet synced are uploaded. The same filtered list is later
				// used to remove local copies.
				attachmentDOs = attachmentDOs.Where(x => !x.SyncStatus).ToList();

				var attachments = new List<AttachmentDO>();
				// The lambdas never await, so each one finishes as Select enumerates it and loads
				// run one after another. WaitAll adds no parallelism.
				var getAttachmentDOsTasks = attachmentDOs.Select(async attachmentDO =>
				{
					var loadedAttachment = attachmentDAO.GetAttachmentDO(attachmentDO.Id);
					attachments.Add(loadedAttachment);
				});

				Task.WaitAll(getAttachmentDOsTasks.ToArray());


				int num = 1;
				int attachmentsCount = attachments.Count;

				if(attachments.Count > 0)
				{
					foreach (var attachment in attachments)
					{
						// The closure reads num when the main thread runs it, after num++ may
						// already have happened, so the label can run ahead of the upload in
						// progress.
						Device.BeginInvokeOnMainThread(() =>
						{
							// Progress is num divided by count, shown before that upload. Example:
							// 4 attachments show 0.25, 0.5, 0.75, 1.0.
							float progress = (float)1 / (float)attachmentsCount * (float)num;
							dialogs.ShowLoader("Submitting ", string.Format("{0} / {1}", num, attachmentsCount), progress);
						});
						// Attachments go up one at a time, in order, before the task itself, so
						// the server can have them when the task is posted.
						await ds.AddAttachmentAsync(attachment);
						num++;
					}
				}

				var ret = await ds.PostTaskAsync(taskDO);

				Task.WaitAll();

				// Local attachments are removed whatever the result, even when the task is kept as
				// a draft below.
				foreach (var attachmentDO in attachmentDOs)
				{
					await attachmentDAO.RemoveAttachment(attachmentDO.Id);
				}

				// A rejected submission is kept as a draft, and the pending filter skips drafts,
				// so it is not retried automatically.
				if (ret.Successful)
				{
					await taskDAO.DeleteAsync(submissionDO);
				}
				else
				{
					submissionDO.Draft = true;
					await taskDAO.SaveAsync(submissionDO);
				}

				Device.BeginInvokeOnMainThread(async () =>
				{
					dialogs.HideLoader();
					await ShowTasksPageAsync(true);
					return;
				});
			});
		}

		private async  Task CheckBackgroundServiceAsync(PendingSubmissionDO obj)
		{
			// The list is sorted newest first, and the loop below starts at the last index, so the
			// oldest submission is sent first.
			var unSubmittedTasks = TaskDAO.GetPendingSubmissions().Where(t => !t.Synced && !t.Draft && !t.Editing).OrderByDescending(o => o.CreatedOn).ToList();

		    int unSubTasksCounter = unSubmittedTasks.Count;

			//to avoid hanging of the UI thread, wait for all the tasks completion if there are alot of unsubmitted tasks
		    if (unSubTasksCounter == 1)
		    {
			  await  SubmitTaskAsy(unSubmittedTasks[0]);
		    }
		    else if (unSubTasksCounter > 1)
		    {
		        // The loop counts down to index 0. Each pass awaits the full submission, including
		        // the return to the tasks page.
		        while (true)
		        {
                    await SubmitTaskAsy(unSubmittedTasks[unSubTasksCounter - 1]);
		            if (unSubTasksCounter == 1)
		            {
		                break;
		            }
		            unSubTasksCounter--;
		        }
		    }
		}

        // ------------------------------------------------------
        async Task DownloadTaskDefinitionsAsync()
        {
            Device.BeginInvokeOnMainThread(()=>
                {
                    Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Creating Task...", -1);
                }
            );

            Device.BeginInvokeOnMainThread(()=>
                {
                    Resolver.Resolve<IDialogs>().HideLoader();
                }
            );
        }

        // ------------------------------------------------------
		// This method gets called everytime the app goes to foreground (from the background)
        async Task ResumeAsync()
        {
            var dialogs = Resolver.Resolve<IDialogs>();
           await Task.Run(async () => 
            {
                Debug.AddLog("[APP_BL] ResumeAsync started ");

				// after resume, we want to check if the app needs to download any more Definitions that may 
				// have been added while the app was backgrounded

                  await DownloadTaskDefinitionsAsync();
            });

            // Clears any loader still showing after the background work, so the resumed screen is
            // not left blocked.
            if (dialogs.IsModelLoaderShowing()) 
            {
                dialogs.HideLoader();
            }

            // The static flag is reset only after the refresh finishes.
            initializing = false;

            Debug.AddLog("[APP_BL] ResumeAsync finished ");
        }
    }
}
