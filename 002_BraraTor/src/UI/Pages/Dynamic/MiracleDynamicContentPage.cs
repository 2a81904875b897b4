using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Base;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Pages.Models;
using Xamarin.Forms;

namespace BraraTor.UI.Pages.Dynamic
{
    /// <summary>
    /// A form page rendered from its metadata: one view per control of the page's first layout,
    /// registered in the page context by identifier. The controls' actions are bound while the
    /// page is shown and reach the UIAction handler.
    /// </summary>
    public class MiracleDynamicContentPage : MiracleContentPage
    {
        private static Logger log = Logger.GetInstance("MiracleDynamicContentPage");

        private readonly List<KeyValuePair<ControlDO, View>> renderedControls = new List<KeyValuePair<ControlDO, View>>();
        private bool renderCompleted;
        // The metadata's page holds the controls' definitions (a preloaded or downloaded page): they render
        // the page at each visit.
        private readonly bool sharedDefinition;

        public event EventHandler<PageEventArgs> SaveDraftButton;
        public event EventHandler<PageEventArgs> RenderComplete;
        public event EventHandler<PageEventArgs> Destroyed;
        public event UIActionDelegte UIAction;

        public PageDO PageDO { get; private set; }

        /// <summary>
        /// Renders pageDO into this page. The previous page's Out values become this page's In.
        /// </summary>
        public MiracleDynamicContentPage(AppMetaDataDO metaData, PageDO pageDO, PageContext lastPageContext, PageContext context)
        {
            PageDO = pageDO;
            sharedDefinition = metaData.AppPages != null && metaData.FindPage(pageDO.PageID)?.PageLayouts == pageDO.PageLayouts;
            PageID = pageDO.PageID.ToString();
            AppID = context.AppID.ToString();
            Title = pageDO.PageTitle;
            BindingContext = PageContext = context;
            context.UIPage = this;
            if (lastPageContext != null)
                context.SetIn(lastPageContext.Out);

            if (!string.IsNullOrEmpty(pageDO.BackgroundColor))
                BackgroundColor = Color.FromHex(pageDO.BackgroundColor);
            if (!string.IsNullOrEmpty(pageDO.BackgroundImage))
                BackgroundImageSource = BL.AssetManager.ResolveFile(context.AppID, pageDO.BackgroundImage);

            var layout = new MiracleStackLayout { Spacing = 10, Padding = new Thickness(10) };
            bool containsScrollView = false;
            if (pageDO.PageLayouts != null && pageDO.PageLayouts.Count > 0)
            {
                foreach (ControlDO controlDO in pageDO.PageLayouts[0].PageControls)
                {
                    if (controlDO == null)
                        continue;
                    bool childScrollView, childChart;
                    View lastChild;
                    View view = controlDO.RenderView(metaData, context, out childScrollView, out childChart, out lastChild, false, 0);
                    if (view == null)
                        continue;
                    containsScrollView = containsScrollView || childScrollView;
                    // A list's empty message goes just before the list.
                    if (view is MiracleListView)
                        layout.Children.Add((view as MiracleListView).emptyView);
                    layout.Children.Add(view);
                    AddControl(context, controlDO, view);
                    renderedControls.Add(new KeyValuePair<ControlDO, View>(controlDO, view));
                    controlDO.OnInitialized(view, context);
                }
            }
            // A page whose controls scroll by themselves is not wrapped in another scroll view.
            Content = containsScrollView ? (View)layout : new MiracleScrollView { Content = layout };

            if (pageDO.ShowSaveDraftButton && !context.ReadOnly)
            {
                ToolbarItems.Add(new ToolbarItem("Save Draft", null, () =>
                {
                    if (SaveDraftButton != null)
                        SaveDraftButton(this, new PageEventArgs { Context = PageContext });
                }) { AutomationId = "saveDraftId" });
            }
        }

        /// <summary>
        /// Registers the control and, for a subform or pager, the controls it holds, so that their
        /// values are validated and submitted by identifier as the page's own.
        /// </summary>
        private static void AddControl(PageContext context, ControlDO controlDO, View view)
        {
            context.AddControl(controlDO.Identifier, view, controlDO);
            var compound = view as IMiracleCompoundObject;
            if (compound == null || !(controlDO is ICompoundControlDO))
                return;
            foreach (ControlDO childDO in ((ICompoundControlDO)controlDO).GetChildren())
            {
                View child;
                if (childDO != null && compound.ChildControls.TryGetValue(childDO.ID, out child) && child != null)
                    AddControl(context, childDO, child);
            }
        }

        private async Task OnUIAction(ActionArgs args)
        {
            if (UIAction != null)
                await UIAction(args);
        }

        /// <summary>
        /// Binds the controls' actions; the first time, the page also reports that it is rendered.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (PageContext == null)
                return;
            foreach (var control in renderedControls)
                control.Key.OnAppearing(control.Value, PageContext, OnUIAction);

            if (!renderCompleted)
            {
                renderCompleted = true;
                if (RenderComplete != null)
                    RenderComplete(this, new PageEventArgs { Context = PageContext });
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (PageContext == null)
                return;
            foreach (var control in renderedControls)
                control.Key.OnDisappearing(control.Value, PageContext);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                // A shared definition keeps its controls' data (ControlDO.OnDestroy lets go of it) for the next visit.
                foreach (var control in renderedControls)
                    if (sharedDefinition)
                        control.Key.OnDisappearing(control.Value, PageContext);
                    else
                        control.Key.OnDestroy(control.Value, PageContext);
            }
            catch (Exception ex)
            {
                log.error("Error while destroying the controls of page " + PageID, ex);
            }
            if (Destroyed != null)
                Destroyed(this, new PageEventArgs { Context = PageContext });
            renderedControls.Clear();
        }
    }
}
