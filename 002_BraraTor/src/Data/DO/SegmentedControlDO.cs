using Miracle.Expressions.Types;
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using BraraTor.UI.Utils;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
				/// <summary>
				/// SegmentedControl DataObject.
				/// </summary>
    public class SegmentedControlDO : ControlDO
    {
        /// <summary>
        /// This is default constructor for the internal use.
        /// In your code, <c>CreateInstance</c> should be used instead.
        /// See <see cref="BraraTor.Data.InstanceFactory.CreateInstance"/>
        /// </summary>
        public SegmentedControlDO()
        {
        }

        /// <summary>
        /// This constructor is for internal use. do not call it from your code
        /// </summary>
        public SegmentedControlDO(SegmentedControl sc) : base(sc)
        {
            // With no items the DataSource stays null, and the rendered control then gets no
            // ItemsSource.
            if (sc.items != null)
            {
                DataSource = new DataSourceDO(sc.items);
            }
            this.LabelColor = sc.labelColor;
            this.BackgroundColor = sc.backgroundColor;
            this.AutoSelectFirst = sc.autoSelectFirst;
            this.SelectedColor = sc.selectedColor;
            this.SelectedValue = sc.selectedValue;
            this.TextColor = sc.textColor;
            this.SelectedTextColor = sc.selectedTextColor;
            this.ButtonsPerRow = sc.buttonsPerRow;
            this.MultiSelect = sc.multiSelect;
            this.FontSize = sc.fontSize;
            this.FontDecoration = sc.fontDecoration;
            this.FontName = sc.fontName;
            this.FontStyle = sc.fontStyle;
            this.DisplayBinding = sc.displayExpression;
            this.ValueBinding = sc.valueExpression;
            // The server alignment enums are stored as ints; GetTextAlignment converts them back
            // at render time.
            this.XAlign = (int)sc.xAlign;
            this.YAlign = (int)sc.yAlign;
        }

        /// <summary>
        /// Gets or sets the preselected values.
        /// </summary>
        /// <value>The selected value.</value>
        public string SelectedValue { get; set; }

        ///<summary>
        /// Color of labels and control's border except selected buttons' color. default is the TintColor 
        ///</summary>
        public string LabelColor { get; set; }

        ///<summary>
        /// Text color. default is value of label color
        ///</summary>        
        public string TextColor { get; set; }

        /// <summary>
        /// Gets or sets the text color of the selected buttons
        /// </summary>
        public string SelectedTextColor { get; set; }

        ///<summary>
        /// background Color of selected items
        ///</summary>
        public string SelectedColor { get; set; }

        /// <summary>
        /// if true and value property is not set, the firt item of the datasource will be automatically selected.
        /// </summary>
        public bool AutoSelectFirst { get; set; }

        /// <summary>
        /// true if user could select multiple items.
        /// </summary>
        public bool MultiSelect { get; set; }

        ///<summary>
        /// number of buttons shown per row. if total number of buttons is bigger than buttonPerRow, it will has morethan one row.
        ///</summary>
        public int ButtonsPerRow { get; set; }

        /// <summary>
        /// Gets or sets the text alignment in  x
        /// </summary>
        public int XAlign { get; set; }

        /// <summary>
        /// Gets or sets the text alignment in  y
        /// </summary>
        public int YAlign { get; set; }

        /// <summary>
        /// The data source.
        /// </summary>
        /// <value>The data source.</value>
        [SQLite.Net.Attributes.Ignore]
        public DataSourceDO DataSource { get; set; }


        /// <summary>
        /// The size of the font.
        /// </summary>
        public decimal FontSize { get; set; }

        /// <summary>
        /// The decoration of the font.
        /// </summary>
        public string FontDecoration { get; set; }

        /// <summary>
        /// The name of the font.
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// The style of the font.
        /// </summary>
        public string FontStyle { get; set; }

        /// <summary>
        /// Gets or sets the display binding.
        /// </summary>
        /// <value>The display binding.</value>
        public string DisplayBinding { get; set; }

        /// <summary>
        /// Gets or sets the value binding.
        /// </summary>
        /// <value>The value binding.</value>
        public string ValueBinding { get; set; }


        /// <summary>
        /// Gets the rendered view.
        /// </summary>
        /// <returns>The rendered view.</returns>
						/// <param name="metaData">The Application's root metadata. Use this to retrieve additional data pertaining to the global application.</param>
						/// <param name="context">The Page context this control lives in. This should be used to create bindings for properties that need to be dynamic.</param>
						/// <param name="isListViewCell">True if the control lives within a ViewCell, otherwise false.</param>
						/// <param name="instanceID">The Instance ID of the page this control is on.</param>
        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var mSc = new MiracleSegmentedControl
            {
                AutoSelectFirst = this.AutoSelectFirst,
                SelectedValue = this.SelectedValue,
                DisplayBinding = this.DisplayBinding,
                ValueBinding = this.ValueBinding
            };

            mSc.TextColor = this.ColorFromHex(this.TextColor);
            mSc.BackgroundColor = this.ColorFromHex(this.BackgroundColor);
            // Selected colours may be a list, one entry per button; when conversion gives null the
            // list is empty, never null.
            mSc.SelectedTextColors = TypeMapper.ToList<Xamarin.Forms.Color>(this.SelectedTextColor) ?? new List<Color>();
            mSc.SelectedColors = TypeMapper.ToList<Xamarin.Forms.Color>(this.SelectedColor) ?? new List<Color>();


            mSc.ButtonsPerRow = this.ButtonsPerRow;
            mSc.MultiSelect = this.MultiSelect;
            mSc.IsEnabled = Enabled;
            mSc.XAlign = GetTextAlignment(this.XAlign);
            mSc.YAlign = GetTextAlignment(this.YAlign);

            if (this.DataSource != null && this.DataSource.HasValue())
            {
                List<object> objs = new List<object>();
                // The values are copied into a List<object> so the control receives a concrete
                // list instead of the source enumeration.
                foreach (var o in this.DataSource.GetDataSourceValues())
                {
                    objs.Add(o);
                }

                mSc.ItemsSource = objs;
            }

            // FontSize is truncated to int, so 14.7 becomes 14.
            mSc.Font = FontManager.FontByDevice((int)this.FontSize, this.FontName);
            if (this.FontStyle != null)
            {
                // The match is case-insensitive and only "bold" or "italic" apply; any other style
                // keeps the plain font, and the two are never combined.
                if (this.FontStyle.ToLower() == "bold")
                {
                    mSc.Font = mSc.Font.WithAttributes(FontAttributes.Bold);
                }
                else if (this.FontStyle.ToLower() == "italic")
                {
                    mSc.Font = mSc.Font.WithAttributes(FontAttributes.Italic);
                }
            }

            return new ViewRendereResult()
            {
                View = mSc
            };
        }
    }
}
