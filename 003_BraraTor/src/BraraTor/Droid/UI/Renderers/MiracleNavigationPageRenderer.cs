/*
 * Android renderer for MiracleNavigationPage. It keeps a typed reference to the page and tries to
 * hide the action bar icon whenever the element changes. On every layout pass it copies the bar
 * colours onto that page and tints a fixed set of toolbar drawables with the bar text colour.
 */
using Android.Content;
using BraraTor.Droid;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Theme;
using Android.Support.V4.Content.Res;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Xamarin.Forms;
using Android.Util;
using BraraTor.UI;

[assembly: ExportRenderer(typeof(MiracleNavigationPage), typeof(BraraTor.Droid.UI.Renderers.MiracleNavigationPageRenderer))]
namespace BraraTor.Droid.UI.Renderers{
    public class MiracleNavigationPageRenderer:NavigationRenderer{
        MiracleNavigationPage page;
        public MiracleNavigationPageRenderer(Context context):base(context)
        {            
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Cleanup();
        }

        private void Cleanup(){    
            // Cleanup only drops the typed page reference.
            page=null;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
            // A null element casts to null; any element type other than MiracleNavigationPage
            // would throw here.
            page = (MiracleNavigationPage)e.NewElement;

            RemoveAppIconFromActionBar();
        }

        private void RemoveAppIconFromActionBar(){
            // Any failure is ignored, for example when the context is not an activity or there is
            // no action bar.
            try{
                ((Android.App.Activity)Context).ActionBar.SetIcon ((int)Android.Graphics.Color.Transparent);
            }catch{}
        }

        /// <summary>
        /// Layout runs often, so the colour copy and the icon tinting are repeated on every pass.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b){                        
            base.OnLayout(changed, l, t, r, b);
            
            page.BarBackgroundColor=Element.BarBackgroundColor;
            page.BarTextColor=Element.BarTextColor;           
            TintToolbarIcons(((Color)this.Element.BarTextColor).ToAndroid());
          }

        private void TintToolbarIcons (Android.Graphics.Color color)
        {
            TintIcon (2131165504, color);            
            TintIcon (2131165520, color);
            TintIcon (2131165518, color);
            TintIcon (2131165510, color);
            TintIcon (2131165576, color);
            TintIcon (2131165522, color);
            TintIcon (2131165509, color);
        }
        
        private void TintIcon (int icon, Android.Graphics.Color color) {
            // SrcAtop keeps each drawable's shape and alpha but replaces its colour with the tint.
            var porterDuffMode = Android.Graphics.PorterDuff.Mode.SrcAtop;
            ResourcesCompat.GetDrawable (this.Resources, icon, null).SetColorFilter(color, porterDuffMode);                
        } 
    }
}
