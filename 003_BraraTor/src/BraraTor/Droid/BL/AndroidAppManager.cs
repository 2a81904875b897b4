/*
 * Tracks the Android app's current activity and page through weak references so the manager never
 * keeps them alive, and exposes the shared device and file-database singletons. The private
 * constructor means callers obtain it only through GetInstance. Closing a page and exiting the app
 * both finish whichever activity was last assigned.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using BraraTor.BL;
using BraraTor.Data;
using BraraTor.Droid.UI;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using XLabs.Ioc;
using Application = Xamarin.Forms.Application;
 
namespace BraraTor.Droid.BL
{
 
	/// <summary>
	/// Android wrapper for the xamarin form app class
	/// </summary>
    public class AndroidAppManager : IAppManager
    {
		/// <summary>
		/// Weak so a finished activity can still be garbage collected; the getter yields null once
		/// its target is gone.
		/// </summary>
		private WeakReference<MiracleAndroidActivity> currentActivity;
		private WeakReference<Page> currentPage;
        private static AndroidAppManager instance;

		public MiracleAndroidActivity CurrentActivity
                {
					
			get
			{
				MiracleAndroidActivity ma = null;
				currentActivity.TryGetTarget(out ma);
				return ma;
			}

			set
			{
				// Each assignment builds a new weak reference rather than retargeting the old one.
				currentActivity = new WeakReference<MiracleAndroidActivity>(value);
			}
                }

		public Page CurrentPage
        {
			get
			{
				Page ma = null;
				currentPage.TryGetTarget(out ma);
				return ma;
			}

			set
			{
				currentPage = new WeakReference<Page>(value);
			}
        }

		public BraraTorDevice Device
		{
			get { return BraraTorDevice.GetInstance(); }
		}

		public MiracleFileDatabase FileDatabase
		{
			get { return MiracleFileDatabase.GetInstance(); }
		}

		/// <summary>
		/// Created on first call; later calls return that same instance.
		/// </summary>
		public static AndroidAppManager GetInstance()
		{
            if (instance == null)
            {
				instance = new AndroidAppManager();
            }

            return instance;
		}

        private AndroidAppManager()
        { }

		public bool ShowPage(Page page, bool closeCurrent)
        {
			return true;
        }

		public void CloseCurrentPage()
        {
	        // Same effect as ExitApp: the last assigned activity is finished.
	        var activity = ((Activity)CurrentActivity);
	        activity.Finish();
        }

		public void ExitApp()
		{
			var activity = ((Activity)CurrentActivity);
			activity.Finish();
		}

		public void PreserveState(object appStateTarget, Dictionary<string, object> stateData)
		{
		    
		}

		public void RestoreState(object appStateSource, Dictionary<string, object> stateData)
		{
		    
		}
    }
} 
