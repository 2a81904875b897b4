/*
 * Hosts the Xamarin.Forms app on Android. OnCreate checks Play Services, starts a background
 * service, shows a loading page, loads the app and syncs the Firebase push token. OnResume then
 * runs the post-splash initialization once, moving the loading page's progress, and handles push
 * data passed in intent extras. A thin bar added over the content tracks the controller's progress
 * events by its width. The static instance exposes the most recently created activity.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Runtime;
using Android.Gms.Common;
using BraraTor.BL;
using Newtonsoft.Json;
using BraraTor.Data.Models;
using BraraTor.Data.DO;
using Plugin.Permissions;
using Android.Views;
using BraraTor.Droid.BL;
using BraraTor.Droid.UI;
using Plugin.CurrentActivity;
using BraraTor.Droid.Data.Backgrounding;
using BraraTor.Config;
using Toasts.Forms.Plugin.Droid;
using BraraTor.Logging;
using BraraTor.UI.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using SWindowSoftInputModeAdjust = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust;

namespace BraraTor.Droid
{
	[Activity(Label = "Miracle A", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class MainActivity : MiracleAndroidActivity
	{
		/// <summary>
		/// Kept from OnCreate until initialization ends, so InitMainPage can tell whether the
		/// activity was restored from saved state (bundle not null).
		/// </summary>
		Bundle onCreateBundle = null;
		static MainActivity instance;
		Android.Support.V7.Widget.Toolbar toolbar;
		Android.Views.View _progress;
		LoadingPage loadingPage;
		/// <summary>
		/// Set true in OnCreate, passed to InitMainPage and reset to false after it, so it only
		/// holds for the first initialization after a create.
		/// </summary>
		bool isNavigation = false;
		public static MainActivity CurrentActivity
		{
			get { return instance; }
		}
		protected override async void OnNewIntent(Android.Content.Intent intent)
		{
			base.OnNewIntent(intent);

			// When the activity is already running, a tapped notification arrives here with its
			// payload as JSON in the "PushData" extra.
			if (intent.GetStringExtra("PushData") != null)
			{
				PushData objData = JsonConvert.DeserializeObject<PushData>(intent.GetStringExtra("PushData"));
				PushDataDO pushData = new PushDataDO(objData);

				await appController.NotificationsClickHandler(null, pushData);
			}
		}

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			CrossCurrentActivity.Current.Init(this, bundle);

			isNavigation = true;
			if (Resources.GetBoolean(Resource.Boolean.lockedPortrait))
				RequestedOrientation = ScreenOrientation.Portrait;

			instance = this;

			// The result is not acted on here; the only effect of a failure is a dialog, and
			// startup goes on either way.
			IsPlayServicesAvailable();

			using (InsightsFacade.TrackTime("LaunchingBackgroundService"))
			{
				StartService(new Android.Content.Intent(this, typeof(MiracleBackgroundService)));
			}


			SetTheme(Resource.Style.Theme_OnSplashScreen);

			if (appController != null)
			{
				((appController.AppManager as AndroidAppManager)).CurrentActivity = this;
				using (InsightsFacade.TrackTime("StartingApp"))
				{
					var mApp = appController.App;

					loadingPage = new LoadingPage();
					// The loading page is made the main page before LoadApplication so it is
					// visible while OnResume starts the real initialization.
					mApp.SetMainPage(loadingPage);

					//Initializes Xamarin Forms Application
					appController.App.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(SWindowSoftInputModeAdjust.Resize);
					LoadApplication(mApp);
					onCreateBundle = bundle;

					//Recheck the push token
					if (Firebase.Iid.FirebaseInstanceId.Instance.Token != null)
					{
						if (LocalConfig.Current.PushToken == null)
						{
							LocalConfig.Current.PushToken = Firebase.Iid.FirebaseInstanceId.Instance.Token;
							LocalConfig.Current.ShouldUpdateServerToken = true;
						}
						else if (LocalConfig.Current.PushToken != Firebase.Iid.FirebaseInstanceId.Instance.Token)
						{
							LocalConfig.Current.PushToken = Firebase.Iid.FirebaseInstanceId.Instance.Token;
							LocalConfig.Current.ShouldUpdateServerToken = true;
						}
					}
				}
			}
			// Runs even without a controller, but then the bar never receives progress events.
			InitializeToolbar();
		}

		private void InitializeToolbar()
		{
			toolbar = new Android.Support.V7.Widget.Toolbar(this);
			// The bar is full width and 10 pixels tall.
			var layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 10);

			toolbar.LayoutParameters = layoutParams;
			toolbar.SetBackgroundColor(Android.Graphics.Color.Transparent);

			_progress = new Android.Views.View(this);
			// The progress view starts at zero width; OnProgressUpdate widens it.
			_progress.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(0, ViewGroup.LayoutParams.MatchParent);
			_progress.SetBackgroundColor(Android.Graphics.Color.Yellow);
			toolbar.AddView(_progress);

			toolbar.Visibility = ViewStates.Visible;
			AddContentView(toolbar, layoutParams);

			if (appController != null)
				appController.OnProgressUpdate += new EventHandler(OnProgressUpdate);
		}

		private void OnProgressUpdate(object sender, EventArgs e)
		{
			float pr = (e as BraraTor.UI.Pages.Models.AppProgressUpdateEventArgs).progress;

			Device.BeginInvokeOnMainThread(async () =>
			{
				// Width is the fraction of the toolbar width, e.g. 1080 × 0.5 = 540 pixels.
				int newWidth = (int)(toolbar.Width * pr);
				int height = toolbar.Height;
				_progress.LayoutParameters = new Android.Support.V7.Widget.Toolbar.LayoutParams(newWidth, height);

				// Only an exact 1 triggers the reset: the full bar stays for two seconds, then
				// shrinks back to zero width.
				if (pr == 1)
				{
					await Task.Delay(2000);
					_progress.LayoutParameters = new Android.Support.V7.Widget.Toolbar.LayoutParams(0, height);
				}
			});
		}

		protected override async void OnResume()
		{
			base.OnResume();
			if (loadingPage != null)
			{
				// The splash page is taken here so that a later resume does not start the
				// initialization again.
				var splashPage = loadingPage;
				loadingPage = null;
				PostSplashInitialize(onCreateBundle, (progress, message) => splashPage.UpdateProgress(progress, message));
			}

			if (appController != null && Intent.Extras != null)
			{
				if (Intent.GetStringExtra("PushData") != null)
				{
					PushData objData = JsonConvert.DeserializeObject<PushData>(Intent.GetStringExtra("PushData"));
					// The extra is removed so a later resume with the same intent does not handle
					// the notification again.
					Intent.RemoveExtra("PushData");
					PushDataDO pushData = new PushDataDO(objData);

					await appController.NotificationsClickHandler(null, pushData);
				}
			}
		}

		public void PostSplashInitialize(Bundle bundle, Action<float, string> progressUpdate)
		{
			var appController = AppController.GetInstance();
			// Initialization runs on a pool thread, so progressUpdate is called off the main
			// thread until the final step.
			Task.Run(async () =>
			{
				if (appController != null)
				{
					progressUpdate(0.1f, "Loading...");
					using (InsightsFacade.TrackTime("SplashScreenProcessing"))
					{
						progressUpdate(0.2f, "Loading...");
						// The controller's own progress is mapped into the 0.2–0.6 range, e.g. 0.5
						// becomes 0.2 + 0.5 × 0.4 = 0.4.
						await appController.Initialize((progress, status) => progressUpdate(0.2f + (progress * 0.4f), "Loading..."), false);
						progressUpdate(0.6f, "Loading...");
					}

					progressUpdate(0.95f, "Finishing");
					using (InsightsFacade.TrackTime("StartingApp"))
					{
						// Building the main page is posted to the main thread; the saved bundle
						// and loading page are cleared only after it completes.
						Device.BeginInvokeOnMainThread(async () =>
						{
							progressUpdate(1.0f, "Finishing");
							await appController.InitMainPage(bundle != null, isNavigation);
							isNavigation = false;
							loadingPage = null;
							onCreateBundle = null;
						});
					}
				}
			});

		}

		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			return base.OnPrepareOptionsMenu(menu);
		}

		void CreateAndShowDialog(string message, string title)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(this);
			builder.SetMessage(message);
			builder.SetTitle(title);
			builder.Create().Show();
		}

		public bool IsPlayServicesAvailable()
		{
			int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);

			// A user-resolvable error shows the library's message; any other failure shows a fixed
			// push-notification message. Both return false.
			if (resultCode != ConnectionResult.Success)
			{
				if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
				{
					CreateAndShowDialog(GoogleApiAvailability.Instance.GetErrorString(resultCode), "Error: " + resultCode);
				}
				else
				{
					CreateAndShowDialog("This device does not support push notifications.", "Error: " + resultCode);
				}
				return false;
			}

			return true;
		}
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			// The permissions plugin receives the result before the base activity does.
			PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

	}
}
