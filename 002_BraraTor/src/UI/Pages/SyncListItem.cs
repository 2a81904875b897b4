/*
 * A view model for one row of a sync list, tied to one entity and the shared collection of its
 * submissions. It splits that collection into a pending view (not Synced) and a completed view
 * (Synced), and exposes their counts and a sync time that raise PropertyChanged. Two commands hand
 * the work to callbacks supplied by the caller and then call UpdateView to refresh the counts. A
 * shared InProgress flag makes either command ignore a tap while a callback is still being
 * awaited.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Platform;
using System.Runtime.CompilerServices;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms.Xaml;

namespace BraraTor.UI.Pages
{
	public class SyncListItem : INotifyPropertyChanged
	{

		public SyncListItem(AppEntityDO entityDO, DateTime syncTime, ObservableCollection<PendingSubmissionDO> submissions, Func<AppEntityDO, SyncListItem, View[], Task> OnEntitySyncNow, Func<AppEntityDO, ObservableCollection<PendingSubmissionDO>, Task> OnShowPendingPage)
		{
			EntityDO = entityDO;
			Submissions = submissions;
			// Both filtered views wrap the same source collection with opposite predicates on
			// Synced, so a submission appears in one view or the other by its flag.
			PendingSubmissions = new FilteredObservableCollection<PendingSubmissionDO>(submissions, t => !t.Synced);
			CompletedSubmissions = new FilteredObservableCollection<PendingSubmissionDO>(submissions, t => t.Synced);

			SyncTime = syncTime;
			SyncNow = new Command<View[]>(async views
				=>
			{
			
				// Storage permission is requested on every sync tap. When it is denied, the
				// strings are shown and no sync runs.
				var permissionGranted = await DevicePermissionManager.getInstance().GetPermissionAsync(Permission.Storage,
				"Storage Permission Denied",
				"Access to storage is necessary for this app. Please change your storage permission setting from Settings > Application > Field Forms > Permissions."
				);

				// The command does nothing if permission is denied, the callback is null, or
				// either command is already running.
				if (permissionGranted && OnEntitySyncNow != null && !InProgress)
				{
					InProgress = true;
					await OnEntitySyncNow(entityDO, this, views);
					// Counts are refreshed only after the awaited callback finishes, so they
					// include what it synced.
					UpdateView();
					InProgress = false;
				}
			}
			);


			ShowPendingSubmissions = new Command(async () =>
			{
				if (OnShowPendingPage != null && !InProgress)
				{
					InProgress = true;
					await OnShowPendingPage(entityDO, submissions);
					UpdateView();
					InProgress = false;
				}
			});
		}

		/// <summary>
		/// Shared by SyncNow and ShowPendingSubmissions so only one of them can be running.
		/// </summary>
		bool InProgress { get; set; }

		public bool SupportsPending { get; set; }

		public bool Syncable { get; set; }

		public AppEntityDO EntityDO {
			get;
			set;
		}


		int pendingCount;
		public int PendingCount {
			get {
				return pendingCount;
			}
			set {
				pendingCount = value;
				if (PropertyChanged != null) {
					PropertyChanged(this, new PropertyChangedEventArgs("PendingCount"));
				}
			}
		}

		int submittedCount;
		public int SubmittedCount {
			get {
				return submittedCount;
			}
			set {
				submittedCount = value;
				if (PropertyChanged != null) {
					PropertyChanged(this, new PropertyChangedEventArgs("SubmittedCount"));
				}
			}
		}

		DateTime syncTime;
		public DateTime SyncTime {
			get {
				return syncTime;
			}
			set {
				syncTime = value;
				if (PropertyChanged != null) {
					PropertyChanged(this, new PropertyChangedEventArgs("SyncTime"));
				}
			}
		}

		public FilteredObservableCollection<PendingSubmissionDO> pendingSubmissions{get;set;}

		public FilteredObservableCollection<PendingSubmissionDO> PendingSubmissions {
			get { return pendingSubmissions; }
			set {
				pendingSubmissions = value;
				if (PropertyChanged != null) {
					PropertyChanged(this, new PropertyChangedEventArgs("PendingSubmissions"));
				}
			}
		}


		public FilteredObservableCollection<PendingSubmissionDO> CompletedSubmissions {
			get; set;
		}

		public ObservableCollection<PendingSubmissionDO> Submissions { get; set; }

		public Command SyncNow {
			get;
			set;
		}

		public Command ShowPendingSubmissions { get; set; }

		#region INotifyPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		/// Recomputes both counts. SyncTime only moves forward: at 10:00 with a latest SyncedOn of
		/// 10:05 it becomes 10:05, but with 09:50 it stays.
		/// </summary>
		public void UpdateView()
		{
			if (PendingSubmissions != null)
			{
				PendingCount = PendingSubmissions.Count;

			}
			if (CompletedSubmissions != null)
			{
				SubmittedCount = CompletedSubmissions.Count;

			}

			// Max throws on an empty sequence, so it is called only when at least one completed
			// submission exists.
			if (submittedCount > 0)
			{
				if (CompletedSubmissions != null)
				{
					var maxDate = CompletedSubmissions.Max(r => r.SyncedOn);

					if (SyncTime < maxDate)
					{
						SyncTime = maxDate;
					}

				}
			}
		}


		/// <summary>
		/// Bind and UnBind forward to both filtered views and are meant to be called as a pair.
		/// </summary>
		internal void Bind()
		{

			PendingSubmissions.Bind();
			CompletedSubmissions.Bind();
		}

		internal void UnBind()
		{


			PendingSubmissions.UnBind();
			CompletedSubmissions.UnBind();
		}

	}
}
