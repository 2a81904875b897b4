/*
 * Replaces the renderer for every Xamarin.Forms ListView with one that installs a shared static
 * row selector. Pressed or selected rows are drawn in the theme's ListViewSelectorColor and all
 * other states are transparent. When Forms clears SelectedItem, the native list is also updated so
 * the old row stops showing as chosen.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using BraraTor.Droid;
using BraraTor.Droid.UI.Renderers;
using BraraTor.Logging;
using BraraTor.UI.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Xamarin.Forms.ListView;

[assembly: ExportRenderer(typeof(ListView), typeof(BraraTor.Droid.UI.Renderers.MiracleListViewRenderer))]
namespace BraraTor.Droid.UI.Renderers{
    public class MiracleListViewRenderer : ListViewRenderer{
        static Logger log=Logger.GetInstance("MiracleListViewRenderer");
        static StateListDrawable selector;
        
        public MiracleListViewRenderer(Context context):base(context)
        {
    
        }

        /// <summary>
        /// Runs once per process, so the theme colour is read a single time. The wildcard entry is
        /// added last because a StateListDrawable uses the first matching state.
        /// </summary>
        static MiracleListViewRenderer(){
            selector=new StateListDrawable();
            var selected = new ColorDrawable(AppTheme.Current.ListViewSelectorColor.ToAndroid());
            selector.AddState(new [] { Android.Resource.Attribute.StatePressed }, selected);
            selector.AddState(new [] { Android.Resource.Attribute.StateSelected }, selected);
            selector.AddState(StateSet.WildCard.ToArray(), new ColorDrawable(Android.Graphics.Color.Transparent));          
        }
        
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            
            base.OnElementChanged(e);       
            if(e.NewElement!=null){
                if(Control!=null){                    
                    // Drawing the selector on top keeps the highlight visible over opaque cell
                    // backgrounds.
                    Control.SetDrawSelectorOnTop(true);
                    Control.Selector=selector;
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try{                
                base.OnElementPropertyChanged(sender, e);
                if(e.PropertyName==ListView.SelectedItemProperty.PropertyName && Element.SelectedItem==null && Control!=null){
                    // Position -1 is not a row, so no real item is left marked as checked.
                    this.Control.SetItemChecked(-1, true);
                }   
            }catch(Exception ex){
                // Any exception from the base renderer or the step above is logged as a warning
                // and not rethrown.
                log.warn("Crash in listview renderer",ex);
            }
        }
    }
}
