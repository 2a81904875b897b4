/*
 * Stores a list view definition, with its row template controls and data source, and renders it as
 * a MiracleListView. Only the first template control is used: it is rendered once to detect
 * charts, and then a DataTemplate builds a ListViewCell from it for every row. The action handler
 * captured in OnAppearing goes to cells created afterwards and is cleared in OnDisappearing.
 * OnDestroy releases the template, the data source and the list wiring.
 */
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using BraraTor.UI.Utils;
using SQLite.Net.Attributes;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BraraTor.Data.DO {
    public class ListViewControlDO : ControlDO
    {
        public bool HasUnEvenRows { get; set; }
        public int RowHeight { get; set; }
        public string EmptyMessage { get; set; }
        public string SeparatorColor { get; set; }
        public int SeparatorWidth { get; set; }

        /// <summary>
        /// Ignore keeps this property out of the SQLite table, so it is filled only by the
        /// service-object constructor.
        /// </summary>
        [Ignore]
        public DataSourceDO DataSource { get; set; }

        [Ignore]
        public List<ControlDO> Controls { get; set; }

        /// <summary>
        /// Each new ListViewCell reads this field, so rows created while it is null get no action
        /// bindings.
        /// </summary>
        private UIActionDelegte uiActionHandler;

        public ListViewControlDO() { }

        public ListViewControlDO(ListViewControl listViewControl) : base(listViewControl) {
            Controls = new List<ControlDO>();
            HasUnEvenRows = listViewControl.hasUnevenRows;
            RowHeight = listViewControl.rowHeight;
            EmptyMessage = listViewControl.emptyMessage;
            // Separator colour and width are not taken from the service object; they start as null
            // and 1.
            SeparatorColor = null;
            SeparatorWidth = 1;
            
            foreach (var c in listViewControl.cellTemplate.controls)
            {
                if (c != null) {
                    // Null entries in the cell template are skipped, and each control is converted
                    // with this list's ID.
                    Controls.Add(ToControlDO(c, ID));
                }
            }
            if (listViewControl.items != null)
            {
                DataSource = new DataSourceDO(listViewControl.items);
            }
        }


        protected override ViewRendereResult  GetRenderedView(AppMetaDataDO metaData, Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var retVal = new MiracleListView();
            var isListView = true;
            var containsChart = false;

            // A RowHeight of 0 keeps the list's default row height; other values are scaled for
            // the device.
            retVal.RowHeight = RowHeight == 0 ? retVal.RowHeight : (int)SizeManager.PixelsByDevice(RowHeight);
            retVal.HasUnevenRows = HasUnEvenRows;

            if (Controls != null && Controls.Count > 0) {
                bool b, c;
				View v = null;
				var dmpchild = Controls[0];
                // This rendering only reports whether the template contains a chart. The view
                // itself is initialized but never shown.
                var child = dmpchild.RenderView(metaData, context, out b, out c, out v, true);
                dmpchild.OnInitialized(child,context);
                if (c)
                {
                    containsChart = true;
                }


				retVal.ItemTemplate = new DataTemplate(() => {
					// The delegate runs once per row, so it reads uiActionHandler at that moment
					// and not at render time.
					return new ListViewCell(Controls[0], this.uiActionHandler, context,metaData);
				});
            }
            
            // This handler clears the selection after every tap, so no row stays selected.
            retVal.ItemTapped += listView_ItemTapped;
            
            retVal.EmptyMessage = EmptyMessage;
            
                // Items are assigned only when the data source has text; otherwise ItemsSource
                // stays unset.
                if ( DataSource != null && DataSource.HasValue())
                {
				retVal.ItemsSource =DataSource.GetDataSourceValues();
            }

           
            return new ViewRendereResult()
            {
                View = retVal,
                ContainsChart = containsChart,
                ContainsListView = isListView
            };
        }

        public override void OnAppearing(View view, PageContext context, UIActionDelegte handler)
        {
            base.OnAppearing(view, context, handler);
            this.uiActionHandler = handler;
        }

        public override void OnDisappearing(View view, PageContext context)
        {
            base.OnDisappearing(view, context);
            this.uiActionHandler = null;
        }

        void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;
        }

        protected override object OnBindAction(View view, ActionDO actionItem, PageContext context, UIActionDelegte handler) {
            var listView = view as MiracleListView;

            switch(actionItem.ActionType.ToLower()) {
                case "select":
                    // The tapped item is passed as Data. The delegate is returned so that
                    // OnUnBindAction can detach this same instance.
                    var eventHandler = new EventHandler<ItemTappedEventArgs>(async (object sender, ItemTappedEventArgs e) => {
										await handler(new ActionArgs() {
												Action = actionItem,
												Control = this,
												Page = context.PageDO,
												UIControl = listView,
												UIPage = context.UIPage,
												Data = e.Item,
												PageContext = context
										});
									});
                    listView.ItemTapped += eventHandler;
                    return eventHandler;
            }
            return base.OnBindAction(view, actionItem, context, handler);
        }

        protected override void OnUnBindAction(View view, ActionDO actionItem, PageContext context, object handler) {
            var listView = view as MiracleListView;
            switch(actionItem.ActionType.ToLower()) {
                case "select":
                    listView.ItemTapped -= handler as EventHandler<ItemTappedEventArgs>;
                    break;
            }
            base.OnUnBindAction(view, actionItem, context, handler);
        }

        public override void OnDestroy(View view, Bindings.PageContext context) {
            base.OnDestroy(view, context);
            if (Controls != null) {
                Controls.Clear();
            }
            Controls = null;
            DataSource = null;
            // The items, template and selection-clearing handler are released only when the view
            // is a ListView.
            var lv = view as ListView;
            if (lv != null) {
                lv.ItemsSource = null;
                lv.ItemTemplate = null;
                lv.ItemTapped -= listView_ItemTapped;
            }
        }

    }
}
