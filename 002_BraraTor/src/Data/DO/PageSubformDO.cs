/*
 * Represents a subform, a container whose child definitions are converted from the service model
 * and rendered into a vertical MiracleStackLayout. Construction turns each service control into a
 * ControlDO and drops any it cannot convert. Rendering styles the stack and renders every child in
 * order. It also collects whether any child holds a scroll view or chart, registers each child
 * view by ID and reports the last rendered view.
 */
using BraraTor.Data.Bindings;
using System.Collections.Generic;
using Xamarin.Forms;
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;
using BraraTor.BL;
using BraraTor.UI.Controls;
using BraraTor.Data.DO.Base;

namespace BraraTor.Data.DO
{
    public class PageSubformDO : ControlDO, ICompoundControlDO
    {
        public PageSubformDO()
        {
           
        }
        public PageSubformDO(PageSubform pageSubform) : this(pageSubform, pageSubform.pageControls)
        {
        }

        /// <summary>
        /// Protected so derived containers can pass their own control and child list. ID is read
        /// after the base constructor has run and is handed to ToControlDO with each child.
        /// </summary>
        protected PageSubformDO(Control control, List<Control> pageControls) : base (control)
        {
            PageControls = new List<ControlDO>();
            if (pageControls != null)
            {
                foreach (Control pageControl in pageControls)
                {
                    ControlDO c = ControlDO.ToControlDO(pageControl, ID);
                    if(c != null)
                        PageControls.Add(c);
                }
            }
        }

        /// <summary>
        /// Children of this Page subform
        /// </summary>
        [Ignore]
        public List<ControlDO> PageControls { get; set; }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            bool containsScrollView = false;
            bool containsChart = false;
            Xamarin.Forms.View lastChildView = null;

            // Creamos un stack con las caracteristicas de nuestro subform
            MiracleStackLayout subform = new MiracleStackLayout();

            subform.BackgroundColor = ColorFromHex(this.BackgroundColor);
            subform.BackgroundImageSource = AssetManager.ResolveFile(context.AppID, this.BackgroundImage);

            subform.IsVisible = this.Visible;
            subform.IsEnabled = this.Enabled;
            subform.Opacity = this.Opacity;
            // Children are separated by a fixed gap of 10. Size requests are set only for positive
            // values, so 0 keeps automatic sizing.
            subform.Spacing = 10.0;
            subform.Padding = GetThickness(Padding);

            subform.VerticalOptions = GetLayoutOption(VerticalOptions);
            subform.HorizontalOptions = GetLayoutOption(HorizontalOptions);

            if (Height > 0)
            {
                subform.HeightRequest = (double)Height;
            }

            if (Width > 0)
            {
                subform.WidthRequest = (double)Width;
            }

            if (MinHeight > 0)
            {
                subform.MinimumHeightRequest = (double)MinHeight;
            }

            if (MinWidth > 0)
            {
                subform.MinimumWidthRequest = (double)MinWidth;
            }

            foreach (ControlDO childDO in this.PageControls)
            {
                if (childDO == null)
                    continue;

                bool containsChildScrollView;
                bool containsChartChild;
                Xamarin.Forms.View lastChild = null;
                // Each child reports its own scroll-view, chart and last-child results. A single
                // true from any child sets the subform's flag.
                Xamarin.Forms.View child = childDO.RenderView(metaData, context, 
                                                              out containsChildScrollView, 
                                                              out containsChartChild,
                                                              out lastChild,
                                                              isListViewCell,
                                                              instanceID);
								
                if (containsChildScrollView)
                    containsScrollView = true;
                
                if (containsChartChild)
                    containsChart = true;
                
                if (child != null)
                {
                    // A ListView scrolls by itself, so the subform is reported as containing a
                    // scroll view even if the child did not say so.
                    if (child is ListView)
                    {
                        containsScrollView = true;
                    }

                    // A MiracleListView's empty view is added as a separate sibling just above the
                    // list.
                    if(child is MiracleListView)
                    {
                        subform.Children.Add((child as MiracleListView).emptyView);
                        subform.Children.Add(child);
                    }
                    else
                    {
                        subform.Children.Add(child);
                    }
                }

                // Tracks the last child's innermost view: a child that reports a LastChild passes
                // it up, otherwise the child itself is used. With children A (reporting X) then B
                // (reporting none), the result is B's view. If B rendered null, the value is null
                // and falls back to the subform below.
                if (lastChild == null) 
                {
                    lastChildView = child;
                } 
                else 
                {
                    lastChildView = lastChild;
                }

                // The child is registered under its ID even when its view is null.
                subform.ChildControls.Add (childDO.ID, child);
            }

            //Valor de salida asignandole el stack con los controles creados dentro
            Xamarin.Forms.View view = subform;

            if (lastChildView == null) {
                lastChildView = view;
            }
            return new ViewRendereResult() { ContainsChart = containsChart, ContainsScrollView = containsScrollView, View = view, LastChild = lastChildView };
        }

        public IEnumerable<ControlDO> GetChildren()
        {
            return this.PageControls;
        }
    }
}
