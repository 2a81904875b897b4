/*
 * Represents a tabbed pager in which each page is a child ControlDO rendered into a
 * MiraclePagerView with a title tab. Page titles are stored as one semicolon-joined string, so
 * ["Info","Map"] becomes "Info;Map", and they are split again at render time. Rendering applies
 * colours with fallbacks and renders each page. Each page is wrapped in a scroll view unless it
 * scrolls itself, and its title, view and ID-keyed entry are added together.
 */
using BraraTor.Data.Bindings;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SQLite.Net.Attributes;
using BraraTor.UI.Controls;
using BraraTor.Data.DO.Base;

namespace BraraTor.Data.DO
{
    public class PagerViewDO : ControlDO, ICompoundControlDO
    {
        public PagerViewDO()
        {

        }

        /// <summary>
        /// Pages that ToControlDO cannot convert are dropped, so Pages can be shorter than the
        /// service list while the titles keep their original positions.
        /// </summary>
        public PagerViewDO(BraraTor.MMPServiceClient.PagerViewControl pagerView) : base(pagerView)
        {
            SelectedPage = pagerView.selectedPage;
            SelectorStyle = (int)pagerView.selectorStyle;
            AllowSwipe = pagerView.allowSwipe;
            TitlesList = string.Join(";", pagerView.titles.ToArray());
            LazyLoadPages = pagerView.lazyLoadPages;
            SelectedTabBackgroundColor = pagerView.selectedTabBackroundColor;
            SelectedTabTextColor = pagerView.selectedTexColor;
            TextColor = pagerView.textColor;

            Pages = new List<ControlDO>();
            if (pagerView.pages != null)
            {
                foreach (BraraTor.MMPServiceClient.Control page in pagerView.pages)
                {
                    ControlDO p = ControlDO.ToControlDO(page, this.ID);
                    if (p != null)
                        Pages.Add(p);
                }
            }
        }

        public string TextColor { get; set; }
        public string SelectedTabTextColor { get; set; }
        public string SelectedTabBackgroundColor { get; set; }
        public string TitlesList { get; set; }
        public bool AllowSwipe { get; set; }
        public int SelectorStyle { get; set; }

        public int SelectedPage { get; set; }        
        public bool LazyLoadPages { get; set; }
        /// <summary>
        /// Children of this pager view
        /// </summary>
        [Ignore]
        public List<ControlDO> Pages { get; set; }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            bool containsScrollView = false;
            bool containsChart = false;

            string[] pageTitles = TitlesList.Split(';');
            MiraclePagerView pageView = new MiraclePagerView();

            pageView.BackgroundColor = ColorFromHex(BackgroundColor, Color.White);
            pageView.TextColor = ColorFromHex(TextColor, Color.Black);
            // The tab strip reuses the pager's BackgroundColor.
            pageView.TabBackgroundColor = ColorFromHex(BackgroundColor, Color.White);
            // Unset colours fall back in pairs. With nothing set, tabs are white with black text,
            // and the selected tab swaps to black with white text. These two lines read
            // TabBackgroundColor and TextColor, so those must be assigned first.
            pageView.SelectedTabTextColor = ColorFromHex(SelectedTabTextColor, pageView.TabBackgroundColor);
            pageView.SelectedTabBackgroundColor = ColorFromHex(SelectedTabBackgroundColor, pageView.TextColor);
            pageView.SelectedPage = SelectedPage;
            // SelectorStyle is stored as an int and cast straight back to the enum.
            pageView.SelectorStyle = (MiraclePagerView.PagerSelectorStyle)SelectorStyle;
            pageView.AllowSwipe = AllowSwipe;
            pageView.IsVisible = Visible;
            pageView.IsEnabled = Enabled;
            pageView.Opacity = Opacity;

            pageView.VerticalOptions = GetLayoutOption(VerticalOptions);
            pageView.HorizontalOptions = GetLayoutOption(HorizontalOptions);



            if (Height > 0)
            {
                pageView.HeightRequest = (double)Height;
            }

            if (Width > 0)
            {
                pageView.WidthRequest = (double)Width;
            }

            if (MinHeight > 0)
            {
                pageView.MinimumHeightRequest = (double)MinHeight;
            }

            if (MinWidth > 0)
            {
                pageView.MinimumWidthRequest = (double)MinWidth;
            }

            for (int i = 0; i < Pages.Count; i++)
            {
                ControlDO pageDO = Pages[i];

                // Titles are matched by position in the list. A missing or blank entry becomes a
                // 1-based default, so the third page with only two titles is "Page 3".
                string pageTitle = "Page " + (i + 1).ToString();
                if (pageTitles.Length > i && !string.IsNullOrEmpty(pageTitles[i].Trim()))
                {
                    pageTitle = pageTitles[i].Trim();
                }

                bool containsScrollViewChild;
                bool containsChartChild;
                Xamarin.Forms.View lastChild = null;
                Xamarin.Forms.View pView = pageDO.RenderView(metaData, context,
                                                             out containsScrollViewChild,
                                                             out containsChartChild,
                                                             out lastChild,
                                                             isListViewCell, instanceID);

                // The chart flag is taken before the null check, so a page that renders nothing
                // can still mark the pager as holding a chart.
                if (containsChartChild)
                    containsChart = true;

                // Skipping a null page keeps Titles and Children in step, though any later page
                // still uses title index i.
                if (pView == null)
                    continue;

                Xamarin.Forms.View pView2;

                // A page that already contains a scroll view is added as is, which avoids nesting
                // one scroll view in another. Every other page is wrapped in a MiracleScrollView.
                bool wrapInScrollView = !containsScrollViewChild;

                if (!wrapInScrollView)
                {
                    pView2 = pView;
                }
                else
                {
                    pView2 = new MiracleScrollView() { Content = pView };
                }

                // The page is a scroll view or is wrapped in one, so the pager holds a scroll view.
                containsScrollView = true;

                pageView.Titles.Add(pageTitle);
                pageView.Children.Add(pView2);
                // ChildControls keeps the unwrapped page view, not the scroll view shown in the
                // pager.
                pageView.ChildControls.Add(pageDO.ID, pView);
            }
            // The pager itself is reported as LastChild, unlike a subform, which passes up its
            // inner child.
            return new ViewRendereResult() { ContainsChart = containsChart, ContainsScrollView = containsScrollView, View = pageView, LastChild = pageView };
        }

        public IEnumerable<ControlDO> GetChildren()
        {
            return this.Pages;
        }
    }
}
