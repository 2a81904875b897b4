/*
 * Builds a repeating block: an outer stack holds an inner stack of rows, and optional add and
 * remove buttons are inserted around it. Rows come first from the data source's values, then blank
 * rows pad the count up to the larger of DefaultItems and MinItems. Every row is rendered from the
 * same template control, bound to its own RepeaterContext over the page context, and registered
 * with the page context. Removing a row undoes that registration before taking the row out.
 */
using System;
using System.Linq;
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Repeats its template control once per row; each row renders against its own
    /// RepeaterContext (Index, Current). When editable, the add and remove buttons add a row (up
    /// to MaxItems, 0 for no limit) or take the last one away (down to MinItems); each button sits
    /// above or below the rows as its position says.
    /// </summary>
    public class RepeaterControlDO : ControlDO
    {
        public int AddButtonPosition { get; set; }
        public int RemoveButtonPosition { get; set; }
        public string BackgroundColors { get; set; }
        public string BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public int DefaultItems { get; set; }
        public bool IsEditable { get; set; }
        public int MaxItems { get; set; }
        public int MinItems { get; set; }
        public int Spacing { get; set; }

        [Ignore]
        public ButtonControlDO AddButtonDO { get; set; }
        [Ignore]
        public ButtonControlDO RemoveButtonDO { get; set; }
        [Ignore]
        public ControlDO TemplateControlDO { get; set; }
        [Ignore]
        public DataSourceDO DataSource { get; set; }

        public RepeaterControlDO()
        {
        }

        public RepeaterControlDO(RepeaterControl repeaterControl) : base(repeaterControl)
        {
            AddButtonPosition = (int)repeaterControl.addButtonPosition;
            RemoveButtonPosition = (int)repeaterControl.removeButtonPosition;
            BackgroundColors = repeaterControl.backgroundColors;
            BorderColor = repeaterControl.borderColor;
            BorderWidth = repeaterControl.borderWidth;
            DefaultItems = repeaterControl.defaultItems;
            IsEditable = repeaterControl.isEditable;
            MaxItems = repeaterControl.maxItems;
            MinItems = repeaterControl.minItems;
            Spacing = repeaterControl.spacing;
            if (repeaterControl.addButton != null)
                AddButtonDO = new ButtonControlDO(repeaterControl.addButton);
            if (repeaterControl.removeButton != null)
                RemoveButtonDO = new ButtonControlDO(repeaterControl.removeButton);
            if (repeaterControl.baseControl != null)
                TemplateControlDO = ToControlDO(repeaterControl.baseControl, ID);
            if (repeaterControl.items != null)
                DataSource = new DataSourceDO(repeaterControl.items);
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            // The outer stack holds the rows stack plus the buttons, so inserting buttons never
            // shifts the row count used for indexes.
            var repeater = new MiracleStackLayout() { Spacing = Spacing };
            var rows = new MiracleStackLayout() { Spacing = Spacing };
            repeater.Children.Add(rows);
            // Without a template, only the empty rows stack is returned, with no buttons.
            if (TemplateControlDO == null)
                return new ViewRendereResult() { View = repeater };

            var items = DataSource != null && DataSource.HasValue() ? DataSource.GetDataSourceValues() : null;
            Action<object> addRow = item =>
            {
                // Index is the row count before adding, so rows are numbered 0, 1, 2 in order; the
                // same number is passed as the instance ID to RenderView.
                var rowContext = new RepeaterContext(context) { Index = rows.Children.Count, Current = item };
                var row = TemplateControlDO.RenderView(metaData, rowContext, rows.Children.Count);
                row.BindingContext = rowContext;
                TemplateControlDO.OnInitialized(row, rowContext);
                // Every row registers under the template's one Identifier, so the context may hold
                // several controls under that identifier.
                context.AddRepeatedControl(TemplateControlDO.Identifier, row, TemplateControlDO);
                rows.Children.Add(row);
            };
            if (items != null)
            {
                foreach (var item in items)
                    addRow(item);
            }
            // With 1 data item, DefaultItems 3 and MinItems 2, two null rows are added for 3 in
            // all; with 5 items, none are added.
            while (rows.Children.Count < Math.Max(DefaultItems, MinItems))
                addRow(null);

            if (IsEditable && AddButtonDO != null)
            {
                var addButton = (MiracleButton)AddButtonDO.RenderView(metaData, context);
                addButton.Clicked += (sender, e) =>
                {
                    // A MaxItems of 0 or less means no limit; with MaxItems 4 and 4 rows, a click
                    // does nothing.
                    if (MaxItems <= 0 || rows.Children.Count < MaxItems)
                        addRow(null);
                };
                // Top inserts at index 0 and anything else appends; if both buttons are at the
                // top, the remove button is inserted later and ends up above the add button.
                repeater.Children.Insert(AddButtonPosition == (int)Position.Top ? 0 : repeater.Children.Count, addButton);
            }
            if (IsEditable && RemoveButtonDO != null)
            {
                var removeButton = (MiracleButton)RemoveButtonDO.RenderView(metaData, context);
                removeButton.Clicked += (sender, e) =>
                {
                    // Rows that came from the data source can be removed too, but never below
                    // MinItems; with MinItems 0, every row can go.
                    if (rows.Children.Count > MinItems)
                    {
                        // Only the last row is removed, so the Index values of the remaining rows
                        // stay contiguous.
                        var row = rows.Children.Last();
                        context.RemoveRepeatedControl(TemplateControlDO.Identifier, row, TemplateControlDO);
                        rows.Children.Remove(row);
                    }
                };
                repeater.Children.Insert(RemoveButtonPosition == (int)Position.Top ? 0 : repeater.Children.Count, removeButton);
            }
            return new ViewRendereResult() { View = repeater };
        }
    }
}
