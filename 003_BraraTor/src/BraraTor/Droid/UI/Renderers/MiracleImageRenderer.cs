/*
 * Renders MiracleImage on Android. Each touch on a clickable image fades the native view to half
 * opacity over 200 ms, then back to full over 50 ms. The element is captured once, on the first
 * OnElementChanged, and cleared on Dispose.
 */
using System.ComponentModel;
using Android.Views;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MiracleImage), typeof(BraraTor.Droid.UI.Renderers.MiracleImageRenderer))]
namespace BraraTor.Droid.UI.Renderers {
	public class MiracleImageRenderer : ImageRenderer
	{
		private MiracleImage img;
		/// <summary>
		/// Ensures img is taken from the first OnElementChanged only.
		/// </summary>
		private bool bEventSet;

		public MiracleImageRenderer(Android.Content.Context context) : base(context) { }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Cleanup();
		}

		private void Cleanup()
		{
			img = null;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			base.OnElementChanged(e);

			if(!bEventSet)
			{ 
				this.img = (MiracleImage)e.NewElement;
				bEventSet = true;
			}
			
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			// The base result is returned unchanged; the fade runs for every touch event,
			// including moves.
			var result = base.OnTouchEvent(e);
			if ( img!=null && img.IsClickable )
			{
				var anm = Control.Animate();
				anm.SetDuration(200);
				// The end action reuses the same animator and clears itself, so the restore to
				// alpha 1 does not repeat.
				anm.WithEndAction(new Java.Lang.Runnable( () => {
					anm.SetDuration(50);
					anm.Alpha(1);
					anm.WithEndAction(null);
				}));
				anm.Alpha(.5f);
			}
			return result;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
		}
	}
}
