using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using BraraTor.Config;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Utils;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Utils;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Serialization;

namespace BraraTor.BL
{

/// <summary>
/// Application controller (implementation file).
/// </summary>
public partial class AppController
{
	/// <summary>
	/// Sets a global variable.
	/// </summary>
	/// <param name="dataKey">The data key.</param>
	/// <param name="data">The data value.</param>
    /// <param name="scope">The variable scope (Global, Persistent, Out, default=Context).</param>
	/// <param name="context">The page context.</param>
	public async Task SetVar(string dataKey, object data, string scope, PageContext context )
    {
        if (scope.Equals("Global", StringComparison.OrdinalIgnoreCase))
        {
            context.Global.Var[dataKey] = data;
        }
        else if (scope.Equals("Persistent", StringComparison.OrdinalIgnoreCase))
        {
            context.Global.Var[dataKey] = data;
            // Persistent values are written to the global scope first so the page sees them at
            // once; the settings write runs off the calling thread.
            await Task.Run(() => {
            List<string> varDataList = LocalConfig.Current.varDataList ?? new List<string>();
            // The key list is only appended when the prefixed key is new, so repeated saves of one
            // variable keep a single entry.
            if(!varDataList.Contains("varData_" + dataKey))
                varDataList.Add("varData_" + dataKey);
            // Both the key list and the value are set inside one edit block so they are stored
            // together.
            using(LocalConfig.Current.BeingEdit())
            {
                LocalConfig.Current.varDataList = varDataList;
                LocalConfig.Current["varData_" + dataKey] = data;
            }
            });
        }
        else if (scope.Equals("Out", StringComparison.OrdinalIgnoreCase))
        {
            context.Out[dataKey] = data;
        }
        else
        {
            context.Var[dataKey] = data;
        }
    }

	/// <summary>
	/// Saves a draft of the current submission.
	/// </summary>
	/// <returns>A Task.</returns>
	public async Task SaveSubmissionDraft(PendingSubmissionDO submissionDO)
	{
		await db.SavePendingSubmission(submissionDO, true);
	}

	/// <summary>
	/// Submit a Pending Submission.
	/// </summary>
	/// <param name="pendingSubmissionDOs">The pending submissions collection.</param>
	/// <param name="submissionDO">The pending submission object to submit.</param>
	public async Task OnSubmitPendingSubmission(ObservableCollection<PendingSubmissionDO> pendingSubmissionDOs, PendingSubmissionDO submissionDO)
	{
        // A submission already in flight, or a running background service, blocks a second submit
        // so the same form is not sent twice.
        if (submissionDO.Submitting || backgroundServiceRunning)
        {
            await UIUtils.ShowToastAsync("Error", "Form Already Submitting", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error,3000);
            return;
        }
		var completed = false;
		string errorString = "";
		bool connectionFailure = false;
		bool alreadySubmitting = false;
		try
		{
			// The callback can fire after the submit finishes; the completed flag keeps a late
			// progress update from reopening the loader once it has been hidden.
			await SubmitData(submissionDO,false, false,(status,p) => {
				Device.BeginInvokeOnMainThread(() => {
					if(!completed)
						Resolver.Resolve<IDialogs>().ShowLoader("Submitting", $"{status}", p);
				});
			}, false, false);
			completed = true;
			Resolver.Resolve<IDialogs>().HideLoader();
			UIUtils.ShowToast("Success", "Data Submitted Successfully", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Success, 1500);
		}
		catch (AlreadySubmittingException)
		{
			completed = true;
			alreadySubmitting = true;
		}
		catch (WebException conException)
		{
			completed = true;
			connectionFailure = true;
			log.warn("Error occured while submitting data", conException);
		}
		catch (Exception ex)
		{
			completed = true;
			log.warn("Error occured while submitting data", ex);
			// Non-WebException failures can still be connection problems; those get the
			// connectivity toast instead of the raw message.
			if(IsConnectionFailure(ex))
			{
				connectionFailure = true;
			}
			else
			{
				errorString = ex.Message;
			}
		}
		// Hides the loader on every path, including the catch branches that skipped the earlier
		// hide.
		Resolver.Resolve<IDialogs>().HideLoader();
		
		if(connectionFailure)
		{
			await UIUtils.ShowToastAsync("Error", "Unable to process request. Please check your internet connection and try again later.", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, 3000);
		}
		else if(alreadySubmitting)
		{
			await UIUtils.ShowToastAsync("Already Submitting", "This form is already being submitted", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, 2000);
		}
		else
		{
			if(!string.IsNullOrEmpty(errorString))
			{
				// When the error calls for a forced update, no failure toast is shown and the
				// submission is left as it was.
				if(DOUtils.CheckErrorForceUpdate(errorString))
					return;
				
				await UIUtils.ShowToastAsync("Submit Failed", errorString, Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, 3000);
			}
			else
			{
				// Only a clean submit clears the draft flag and saves the record as non-draft
				// before the list is reloaded.
				submissionDO.Draft = false;
				await db.SavePendingSubmission(submissionDO, false);
				await LoadPendingSubmissions();
			}
		}
	}

	/// <summary>
	/// Opens the selected pending submission for editing.
	/// </summary>
	/// <param name="submissionDO">The pending submission to open.</param>
	/// <param name="asDraft">If true, a draft copy is saved and opened instead.</param>
	public async Task OnEditPendingSubmission(PendingSubmissionDO submissionDO, bool asDraft)
	{
		if(asDraft)
		{
			var dialogs = Resolver.Resolve<IDialogs>();
			dialogs.ShowLoader("Please Wait", "Loading Data...", -1f);
			// The clone is saved as a new draft and the page then opens that copy, since
			// submissionDO is reassigned inside the task.
			await Task.Run(async () => {
				submissionDO = await submissionDO.Clone(true);
				await db.SavePendingSubmission(submissionDO, true);
				await LoadPendingSubmissions();
			});
			dialogs.HideLoader();
		}
		await PrepareAndShowPage(submissionDO.PageID, null, submissionDO, false, false, false);
	}

	/// <summary>
	/// Opens the selected pending submission read-only.
	/// </summary>
	/// <param name="submissionDO">The pending submission to view.</param>
	public async Task OnViewPendingSubmission(PendingSubmissionDO submissionDO)
	{
		// The flag is set on the shared object itself, so it stays read-only wherever that
		// instance is reused.
		submissionDO.ReadOnly = true;
		await PrepareAndShowPage(submissionDO.PageID, null, submissionDO, false, false, false);
	}

	/// <summary>
    /// Removes the selected pending submission from the queue, keeping a draft copy if requested.
    /// </summary>
    /// <returns>The Task object.</returns>
    /// <param name="pendingSubmissionDOs">The pending submissions collection.</param>
    /// <param name="submissionDO">The PendingSubmissionDO's to use.</param>
    public async Task OnSubmitPendingSubmissionAsDraft(ObservableCollection<PendingSubmissionDO> pendingSubmissionDOs, PendingSubmissionDO submissionDO)
	{
		// With SendInDraft a draft copy keeps the entered data; otherwise the entity data is
		// deleted before the queued record goes.
		if(submissionDO.SendInDraft)
		{
			var draftCopy = await submissionDO.Clone(true);
			await db.SavePendingSubmission (draftCopy, true);
		}
		else
		{
			RemovePendingSubmissionData (submissionDO);
		}
        await db.DeletePendingSubmission(submissionDO);
        // The in-memory list is updated at once so the UI drops the item before the reload
        // completes.
        pendingSubmissionDOs.Remove(submissionDO);
		await LoadPendingSubmissions ();
	}
	
}

}
