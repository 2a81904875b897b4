/*
 * Relays the Xamarin.Forms start, resume and sleep callbacks to public events after the base
 * handling runs, and replaces the main page. SetMainPage logs any failure instead of throwing.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraraTor.Logging;
using BraraTor.UI.Utils;

namespace BraraTor.BL
{

    public partial class MiracleApplication : Application
    {
        public event EventHandler Start;
        public event EventHandler Resume;
        public event EventHandler Sleep;
             
        public MiracleApplication()
        {
            InitializeComponent();
		}

		protected override void OnStart()
		{
			// Handle when your app starts
			base.OnStart();
			// The event is raised only when a handler is attached, since invoking a null event
			// would throw.
			if (Start != null)
			{
                Start(this, new EventArgs());
			}
		}

		protected override void OnResume()
		{
			// Handle when your app resumes
			base.OnResume();
			if (Resume != null)
			{
				Resume(this, new EventArgs());
			}
		}

		protected override void OnSleep()
		{
			// Handle when your app sleeps
			base.OnSleep();
			if (Sleep != null)
			{
                Sleep(this, new EventArgs());
			}
		}

        public void SetMainPage(Xamarin.Forms.Page page)
        {
            try { 
                // Destroy is skipped when the same page is passed again, so the page that stays
                // shown is not destroyed.
                if(MainPage != null && MainPage != page)
                {
                    MainPage.Destroy();
                }

                GC.Collect();
                    MainPage = page;
            }catch(Exception e)
            {
                // If Destroy or GC.Collect throws, MainPage is never reassigned.
                Logger.GetInstance("MiracleApplication").log(Logger.LogLevel.ERROR, "Could not set main page", e);
            }
        }
    }
}
