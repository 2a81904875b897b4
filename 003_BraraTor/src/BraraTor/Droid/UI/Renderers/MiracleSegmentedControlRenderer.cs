/*
 * Android renderers for two custom layouts. MiracleSegmentedControlRenderer builds a LinearLayout
 * of native buttons, one per item copied from the element, optionally split into rows of
 * ButtonsPerRow. It keeps three pieces of shared state in step: the buttons list, whose positions
 * match the items list, the selectedButtons list, and the single selectedButton. Clicks and value
 * changes flow through SetSelectedButton, which recolours buttons and writes SelectedValue and
 * SelectedValues back to the element, guarded by bUpdating so the resulting property-change
 * callbacks do not re-enter it. MiracleStackLayoutRenderer layers an optional background image,
 * loaded asynchronously, with a stroked border that OnDraw builds once per size.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BraraTor.UI.Controls;
using BraraTor.Droid.UI.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;
using Android.Graphics;
using Button = Android.Widget.Button;
using View = Android.Views.View;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(BraraTor.UI.Controls.MiracleSegmentedControl), typeof(MiracleSegmentedControlRenderer))]
[assembly: ExportRenderer(typeof(BraraTor.UI.Controls.MiracleStackLayout), typeof(MiracleStackLayoutRenderer))]
namespace BraraTor.Droid.UI.Renderers
{
    /// <summary>
    /// Buttons are indexed in lockstep with items: button i shows items[i].Display, and selecting
    /// it reports items[i].Value.
    /// </summary>
    public class MiracleSegmentedControlRenderer : ViewRenderer<MiracleSegmentedControl, LinearLayout>
    {
        /// <summary>
        /// The native root. With ButtonsPerRow set, it holds one horizontal row layout per row
        /// instead of the buttons themselves.
        /// </summary>
        private LinearLayout container;

        private List<Button> buttons = new List<Button>();
        /// <summary>
        /// In multi-select mode this holds every selected button in the order selected. In
        /// single-select mode it holds at most the current one.
        /// </summary>
        private List<Button> selectedButtons = new List<Button>();
        /// <summary>
        /// The most recently selected button, whose item value is written to the element's
        /// SelectedValue; null when nothing is selected.
        /// </summary>
        private Button selectedButton;

        private List<MiracleSegmentedControl.SegmentItem> items = new List<MiracleSegmentedControl.SegmentItem>();

        /// <summary>
        /// Stroke outline shared by every button background. AddNewButton creates it lazily, using
        /// the element's text colour at that moment.
        /// </summary>
        private ShapeDrawable border;

        /// <summary>
        /// Makes SetHeight compute at most once per renderer, so later ItemsSource or Height
        /// changes do not recompute the height request.
        /// </summary>
        private bool heightAlreadySet = false;

        /// <summary>
        /// Set while SetSelectedButton writes to the element. The SelectedValue and SelectedValues
        /// notifications that come back through OnElementPropertyChanged then reach
        /// SetSelectedButton and return immediately instead of recursing.
        /// </summary>
        private bool bUpdating;

        public MiracleSegmentedControlRenderer(Context context) : base(context)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs after the base dispose and leaves buttons as an empty list.
            base.Dispose(disposing);

            Cleanup();
        }

        /// <summary>
        /// Dispose of member allocations.
        /// </summary>
        private void Cleanup()
        {
            items.Clear();

            selectedButtons.Clear();

            this.selectedButton = null;

            // Each native button is disposed before the list is emptied, and the field then gets a
            // new list as well.
            foreach (Button btn in this.buttons)
            {
                btn.Dispose();
            }

            this.buttons.Clear();
            this.buttons = new List<Button>();

            this.container.Dispose();

            if (border != null)
            {
                border.Dispose();
                border = null;
            }
        }

        /// <summary>
        /// Rebuilds the whole native view for the new element. SetItems must precede SetFont and
        /// SetHeight, which walk the buttons it creates. On first attach SetColor still sees an
        /// empty list, and SetItems sets the colours itself.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<MiracleSegmentedControl> e)
        {
            base.OnElementChanged(e);

            // On a swap of elements the old buttons are disposed and buttons is left empty, so
            // later steps that add to or walk buttons start from a fresh list.
            if (e.OldElement != null)
            {
                this.Cleanup();
            }

            // A fresh container is made on every element change and becomes the native control.
            this.container = new LinearLayout(this.Context);
            SetNativeControl(this.container);
            this.container.SetPadding(0, 0, 0, 0);

            SetColor();
            SetItems();
            SetFont();
            SetSelectedColor();
            SetWidth();
            SetHeight();
            // With AutoSelectFirst, SetItems has already selected the first button, so the
            // element's stored selection is applied only otherwise. In multi-select mode every
            // value in SelectedValues is replayed.
            if (!Element.AutoSelectFirst)
            {
                if (Element.MultiSelect)
                    SetSelectedValues();
                else
                    SetSelectedValue();
            }
        }

        /// <summary>
        /// Routes each changed property to its setter. An ItemsSource change rebuilds the buttons
        /// and then calls SetHeight, which returns at once after its first run (see
        /// heightAlreadySet).
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            MiracleSegmentedControl view = this.Element;

            if (e.PropertyName == MiracleSegmentedControl.TextColorProperty.PropertyName)
            {
                SetColor();
            }
            else if (e.PropertyName == Xamarin.Forms.VisualElement.BackgroundColorProperty.PropertyName)
            {
                SetColor();
            }
            else if (e.PropertyName == MiracleSegmentedControl.FontProperty.PropertyName)
            {
                this.SetFont();
            }
            else if (e.PropertyName == MiracleSegmentedControl.SelectedColorsProperty.PropertyName)
            {
                this.SetSelectedColor();
            }
            else if (e.PropertyName == MiracleSegmentedControl.SelectedTextColorsProperty.PropertyName)
            {
                this.SetSelectedColor();
            }
            else if (e.PropertyName == MiracleSegmentedControl.ItemsSourceProperty.PropertyName)
            {
                this.SetItems();
                this.SetHeight();
            }
            else if (e.PropertyName == Xamarin.Forms.VisualElement.WidthProperty.PropertyName)
            {
                SetWidth();
            }
            else if (e.PropertyName == Xamarin.Forms.VisualElement.HeightProperty.PropertyName)
            {
                SetHeight();
            }
            else if (e.PropertyName == MiracleSegmentedControl.SelectedValueProperty.PropertyName)
            {
                SetSelectedValue();
            }
            else if (e.PropertyName == MiracleSegmentedControl.SelectedValuesProperty.PropertyName)
            {
                SetSelectedValues();
            }
        }

        /// <summary>
        /// With no argument, selects the button whose item value equals the element's
        /// SelectedValue, or deselects the current button when no item matches. With an argument,
        /// items are compared by ToString text, so a value of 3 matches an item whose value is the
        /// string "3". In that case nothing is deselected when no item matches.
        /// </summary>
        private void SetSelectedValue(object _val = null)
        {
            MiracleSegmentedControl.SegmentItem valItem = null;
            if (_val == null)
            {
                if (items.Count > 0)
                {
                    if ((valItem = items.FirstOrDefault(t => t.Value.Equals(this.Element.SelectedValue))) != null)
                    {
                        // force=true takes the selecting branch of SetSelectedButton even when
                        // this button is already selected, so a repeated value does not toggle it
                        // off.
                        SetSelectedButton(buttons[valItem.Index], true);
                        return;
                    }
                }
                if (selectedButton != null)
                {
                    // Passing the current button without force takes the deselect branch of
                    // SetSelectedButton.
                    SetSelectedButton(selectedButton, false);
                }
            }
            else if (items.Count > 0)
            {
                if ((valItem = items.FirstOrDefault(t => t.Value.ToString() == _val.ToString())) != null)
                    SetSelectedButton(buttons[valItem.Index], true);
            }
        }

        /// <summary>
        /// Routes each value through SetSelectedValue with forced selection. In multi-select mode
        /// existing selections stay and each match is added; a null list leaves the selection as it
        /// is.
        /// </summary>
        private void SetSelectedValues()
        {
            var values = Element.SelectedValues;
            if (values == null) return;

            foreach(var v in values)
                SetSelectedValue(v);
        }

        private void SetWidth()
        {
            if (Control != null)
            {
                var element = this.Element;
                var width = element.Width;
            }
        }

        /// <summary>
        /// Runs once per renderer. If the element already has a laid-out height, its HeightRequest
        /// is used as the row height. If neither Height nor HeightRequest is positive, the tallest
        /// button sets the row height. Row height times row count becomes the new HeightRequest
        /// when it exceeds Height. Example: font size 14, seven short labels, ButtonsPerRow 3 gives
        /// 56 per row, ceil(7/3) = 3 rows, so HeightRequest becomes 168.
        /// </summary>
        private void SetHeight()
        {
            if (Control != null)
            {
                var element = this.Element;

                double height = 0d;

                if (heightAlreadySet)
                {
                    return;
                }
                // The flag is set before the checks below, so a pass that ends with height 0 still
                // counts as the single run. A positive HeightRequest with no laid-out height
                // leaves height at 0, so nothing changes.
                heightAlreadySet = true;
                if (element.Height > 0)
                    height = element.HeightRequest;
                else if (element.HeightRequest <= 0)
                {
                    int textSize = (int)this.Element.Font.FontSize;
                    // ButtonsPerRow 0 means a single row, so the whole width is divided among all
                    // buttons.
                    int buttonsPerRow = element.ButtonsPerRow == 0 ? this.buttons.Count : element.ButtonsPerRow;
                    if (buttonsPerRow > 0)
                    {
                        int width = (int)element.Width / buttonsPerRow;
                        int btnHeight = 0;
                        foreach (Button btn in this.buttons)
                        {
                            // The label's character count is compared with textSize × 4. With size
                            // 14, labels longer than 56 characters are measured, and the rest
                            // count as 56 pixels high.
                            if (btn.Text.Length > (textSize * 4))
                            {
                                btnHeight = MiracleSegmentedControlRenderer.GetHeight(Control.Context, btn.Text, textSize, width);
                            }
                            else
                            {
                                btnHeight = textSize * 4;
                            }

                            if (btnHeight > height)
                            {
                                height = btnHeight;
                            }
                        }
                    }
                }

                if (height > 0)
                {
                    int rows = 1;

                    // ButtonsPerRow 0 keeps one row, so totalHeight equals the row height.
                    if (element.ButtonsPerRow > 0)
                    {
                        rows = (int)Math.Ceiling((float)this.buttons.Count / (float)element.ButtonsPerRow);
                    }
                    double totalHeight = height * rows;

                    if (element.Height < totalHeight)
                    {
                        element.HeightRequest = totalHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Measures a throwaway Button holding the text at the given pixel size, at most
        /// deviceWidth wide and with unlimited height, so wrapped lines add to the returned
        /// MeasuredHeight. SetHeight passes the width of one button column here.
        /// </summary>
        public static int GetHeight(Context context, string text, int textSize, int deviceWidth)
        {
            Button view = new Button(context) { Text = text };
            view.SetTextSize(Android.Util.ComplexUnitType.Px, textSize);
            int widthMeasureSpec = View.MeasureSpec.MakeMeasureSpec(deviceWidth, MeasureSpecMode.AtMost);
            int heightMeasureSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            view.Measure(widthMeasureSpec, heightMeasureSpec);
            return view.MeasuredHeight;
        }

        /// <summary>
        /// Acts only when the font is not Font.Default. Bold or Italic replaces the custom typeface
        /// with the platform default typeface in that style, and Bold wins when both are set. Only
        /// existing buttons are touched, so SetItems must already have run.
        /// </summary>
        private void SetFont()
        {
            if (Control != null)
            {
                var element = this.Element;

                foreach (Button btn in this.buttons)
                {
                    if (element.Font != Xamarin.Forms.Font.Default)
                    {
                        btn.TextSize = (float)element.Font.ToScaledPixel();
                        btn.Typeface = element.Font.ToExtendedTypeface(this.Context);
                        if (element.Font.FontAttributes.HasFlag(Xamarin.Forms.FontAttributes.Bold))
                        {
                            btn.Typeface = Android.Graphics.Typeface.DefaultFromStyle(Android.Graphics.TypefaceStyle.Bold);
                        }
                        else if (element.Font.FontAttributes.HasFlag(Xamarin.Forms.FontAttributes.Italic))
                        {
                            btn.Typeface = Android.Graphics.Typeface.DefaultFromStyle(Android.Graphics.TypefaceStyle.Italic);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recolours every button except selectedButton with the element's text and background
        /// colours, so the current selection keeps its selected colours. A colour equal to
        /// Color.Default is skipped and the button keeps what it had.
        /// </summary>
        private void SetColor()
        {
            if (Control != null)
            {
                var element = this.Element;

                foreach (Button btn in this.buttons)
                {
                    if (btn != this.selectedButton)
                    {
                        if (element.TextColor != Xamarin.Forms.Color.Default)
                        {
                            btn.SetTextColor(element.TextColor.ToAndroid());
                        }
                        if (element.BackgroundColor != Xamarin.Forms.Color.Default)
                        {
                            this.SetBGColor(btn, element.BackgroundColor.ToAndroid());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs at least one entry in both SelectedColors and SelectedTextColors. It then repaints
        /// the current selection and replaces the container background through SetBorder.
        /// </summary>
        private void SetSelectedColor()
        {
            if (Control != null)
            {
                var element = this.Element;

                if (element.SelectedColors.Count > 0 && element.SelectedTextColors.Count > 0)
                {
                    if (this.selectedButton != null)
                    {
                        this.SetSelectedColorToButton(this.selectedButton);
                    }

                    this.SetBorder();
                }
            }
        }

        /// <summary>
        /// The method to draw border underneath the view.
        /// </summary>
        private void SetBorder()
        {
            var bgColor = this.Element.BackgroundColor.ToAndroid();
            var textColor = this.Element.TextColor.ToAndroid();

            var borderView1 = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
            borderView1.SetIntrinsicHeight(5);
            borderView1.SetIntrinsicWidth(5);
            borderView1.SetBounds(0, 0, 5, 5);
            borderView1.Paint.Color = bgColor;

            var borderView2 = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
            borderView2.SetIntrinsicHeight(1);
            borderView2.SetIntrinsicWidth(1);
            borderView2.SetBounds(0, 0, 1, 1);
            borderView2.Paint.Color = textColor;
            // LayerDrawable insets each later layer by the padding of the layers before it. The
            // background-coloured rectangle therefore sits one pixel inside the text-coloured one,
            // leaving a one-pixel text-coloured edge.
            borderView2.SetPadding(1, 1, 1, 1);

            var _drawables = new Drawable[] { borderView2, borderView1 };
            this.container.Background = new LayerDrawable(_drawables);
        }

        /// <summary>
        /// Copies the element's items into items, then rebuilds the buttons from scratch: the
        /// container is emptied and buttons is cleared, so AddNewButton creates a new button for
        /// each item. With ButtonsPerRow 0 the buttons go straight into the horizontal container.
        /// Otherwise the container turns vertical and a new horizontal row starts after every
        /// ButtonsPerRow buttons, but not after the last. For example, five items with
        /// ButtonsPerRow 2 give rows of 2, 2 and 1.
        /// </summary>
        private void SetItems()
        {
            this.Element.GetItems(this.items);

            this.container.RemoveAllViews();
            this.buttons.Clear();
            this.selectedButtons.Clear();
            this.selectedButton = null;
            if (this.Element != null && this.items != null && items.Count > 0)
            {
                int i = 0;
                int btnCount = 0;
                // Width and height -1 are MATCH_PARENT and the weight is 1, so buttons and rows
                // share the space equally. This one instance is reused for every button and row.
                LinearLayout.LayoutParams matchWithWeight = new LinearLayout.LayoutParams(-1, -1, 1); //MATCH_PARENT
                LinearLayout l = null;
                if (this.Element.ButtonsPerRow == 0)
                {
                    l = this.container;
                    this.container.Orientation = Orientation.Horizontal;
                }
                else
                {
                    l = new LinearLayout(this.Context);
                    l.LayoutParameters = matchWithWeight;
                    this.container.Orientation = Orientation.Vertical;
                    l.Orientation = Orientation.Horizontal;
                    this.container.AddView(l);
                }
                var element = this.Element;

                foreach (MiracleSegmentedControl.SegmentItem item in items)
                {
                    // Because buttons was just cleared, i equals buttons.Count on every pass, so a
                    // new button is made for each item.
                    if (i == this.buttons.Count)
                    {
                        this.AddNewButton(l);
                    }
                    Button b = this.buttons[i];
                    // SetSelectedButton finds the item by this button's index, which is valid
                    // because items is already filled.
                    if (Element.AutoSelectFirst && i == 0)
                        SetSelectedButton(b, false);
                    b.Text = item.Display;
                    this.SetBGColor(b, element.BackgroundColor.ToAndroid());
                    b.SetTextColor(element.TextColor.ToAndroid());
                    b.LayoutParameters = matchWithWeight;
                    i++;
                    btnCount++;
                    if (btnCount == this.Element.ButtonsPerRow && i != items.Count)
                    {
                        l = new LinearLayout(this.Context);
                        l.LayoutParameters = matchWithWeight;
                        l.Orientation = Orientation.Horizontal;
                        this.container.AddView(l);
                        btnCount = 0;
                    }
                }
                while (i < this.buttons.Count)
                {
                    Button b = this.buttons[this.buttons.Count];
                    this.buttons.Remove(b);
                    (b.Parent as LinearLayout).RemoveView(b);
                    if (this.selectedButton == b)
                    {
                        selectedButton = null;
                        this.Element.SelectedValue = null;
                    }
                }

                // Once the rows are in place, LayoutAgain is called on the element.
                // SetSelectedValue then maps the element's SelectedValue onto the new buttons, or
                // deselects when it matches no item.
                this.Element.LayoutAgain();
                SetSelectedValue();
            }
        }

        /// <summary>
        /// Each call builds a new two-layer drawable: the fill colour underneath and the shared
        /// border stroke on top.
        /// </summary>
        private void SetBGColor(Button btn, Android.Graphics.Color color)
        {
            ColorDrawable colorDrawable = new ColorDrawable(color);
            LayerDrawable layerDrawable = new LayerDrawable(new Drawable[] { colorDrawable, this.border });
            btn.Background = layerDrawable;
        }

        /// <summary>
        /// Maps horizontal text alignment to gravity; any other value gives no horizontal flag.
        /// </summary>
        private GravityFlags GetXGravityFlags(Xamarin.Forms.TextAlignment alignment)
        {
            if (alignment == Xamarin.Forms.TextAlignment.Start)
            {
                return GravityFlags.Start;
            }else if (alignment == Xamarin.Forms.TextAlignment.Center)
            {
                return GravityFlags.CenterHorizontal;
            }
            else if(alignment == Xamarin.Forms.TextAlignment.End)
            {
                return GravityFlags.End;
            }
            return 0;
        }

        /// <summary>
        /// Maps vertical text alignment to gravity, with Start as Top and End as Bottom; any other
        /// value gives no vertical flag.
        /// </summary>
        private GravityFlags GetYGravityFlags(Xamarin.Forms.TextAlignment alignment)
        {
            if (alignment == Xamarin.Forms.TextAlignment.Start)
            {
                return GravityFlags.Top;
            }
            else if (alignment == Xamarin.Forms.TextAlignment.Center)
            {
                return GravityFlags.CenterVertical;
            }
            else if (alignment == Xamarin.Forms.TextAlignment.End)
            {
                return GravityFlags.Bottom;
            }
            return 0;
        }

        /// <summary>
        /// Appends the new button to both buttons and the given row, so its index in buttons
        /// matches the next item. Gravity combines both alignments; for example, XAlign Center and
        /// YAlign End give CenterHorizontal | Bottom. The text size of 12 stays unless SetFont
        /// applies a non-default font.
        /// </summary>
        private void AddNewButton(LinearLayout _parent)
        {
            var element = this.Element;
            Button button = new Button(this.Context);

            GravityFlags xGravity = this.GetXGravityFlags(element.XAlign);
            GravityFlags yGravity = this.GetYGravityFlags(element.YAlign);
            button.Gravity = xGravity | yGravity;
            
            button.Click += btn_Click;

            button.TextSize = 12;
            button.SetPadding(1, 1, 2, 2); 

            if (border == null)
            {
                border = new ShapeDrawable();
                border.Paint.Color = this.Element.TextColor.ToAndroid();
                border.Paint.StrokeWidth = 1f;
                border.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
            }
            LayerDrawable layerDrawable = new LayerDrawable(new Drawable[] { this.border });
            button.Background = layerDrawable;

            buttons.Add(button);
            _parent.AddView(button);

            // The enabled state is copied from the element only when the button is created.
            button.Enabled = element.IsEnabled;
        }

        void btn_Click(object sender, EventArgs e)
        {
            SetSelectedButton(sender as Button);
        }

        /// <summary>
        /// Toggles or forces the selection of one button and writes the result back to the element.
        /// First it resets colours: in multi-select mode the button itself, if already selected; in
        /// single-select mode the current selectedButton. bUpdating is checked first, so calls made
        /// while the element is being updated are dropped.
        /// </summary>
        private void SetSelectedButton(Button button, bool force = false)
        {
            if (Element != null)
            {
                if (bUpdating)
                {
                    return;
                }

                var element = this.Element;

                if (element.MultiSelect)
                {
                    if (this.selectedButtons.IndexOf(button) >= 0)
                    {
                        this.SetBGColor(button, element.BackgroundColor.ToAndroid());
                        button.SetTextColor(element.TextColor.ToAndroid());
                    }
                }
                else
                {
                    if (this.selectedButton != null)
                    {
                        SetBGColor(this.selectedButton, element.BackgroundColor.ToAndroid());
                        this.selectedButton.SetTextColor(element.TextColor.ToAndroid());
                    }
                }
                bUpdating = true;
                // A button not yet selected, any button when nothing is current, or force leads to
                // selecting. In single-select mode, clicking another button moves the selection,
                // while clicking the selected one again falls to the else branch and clears it.
                if ((this.selectedButtons.IndexOf(button) < 0 || this.selectedButton == null) || force)
                {
                    this.selectedButton = button;
                    // buttons and items share positions, so the button's index picks its item
                    // value.
                    this.Element.SelectedValue = items[buttons.IndexOf(selectedButton)].Value;
                    if (!this.Element.MultiSelect)
                        this.selectedButtons.Clear();
                    if (!this.selectedButtons.Contains(button))
                    {
                        this.selectedButtons.Add(button);
                        Element.SelectedValues = ButtonsToValue();
                    }

                    SetSelectedColorToButton(this.selectedButton);
                }
                else
                {
                    if(this.selectedButtons.Contains(button))
                        this.selectedButtons.Remove(button);
                    if (!this.Element.MultiSelect)
                        this.selectedButtons.Clear();
                    if (this.selectedButtons.Count == 0)
                    {
                        selectedButton = null;
                        this.Element.SelectedValue = null;
                        this.Element.SelectedValues = null;
                    }else
                    {
                        // In multi-select mode the last remaining button in selection order
                        // becomes selectedButton, and its value becomes SelectedValue.
                        selectedButton = this.selectedButtons.Last<Button>();
                        this.Element.SelectedValue = items[buttons.IndexOf(selectedButton)].Value;
                        Element.SelectedValues = ButtonsToValue();
                    }
                }
                bUpdating = false;
            }
        }

        /// <summary>
        /// Both colour lists are indexed by button position, and a position past the end falls back
        /// to the first entry. With SelectedColors [red, blue], the third button uses red.
        /// </summary>
        private void SetSelectedColorToButton(Button button)
        {
            // Without selected colours (an empty list) the button keeps its normal colours.
            if (this.Element != null && this.Element.SelectedColors.Count > 0 && this.Element.SelectedTextColors.Count > 0)
            {
                var element = this.Element;

                int index = this.buttons.IndexOf(button);
                var bgColor = element.SelectedColors[index < element.SelectedColors.Count ? index : 0];
                var textColor = element.SelectedTextColors[index < element.SelectedTextColors.Count ? index : 0];

                this.SetBGColor(button, bgColor.ToAndroid());
                button.SetTextColor(textColor.ToAndroid());
            }
        }

        /// <summary>
        /// Values come out in selection order, not button order.
        /// </summary>
        private List<object> ButtonsToValue()
        {
            List<object> temp = new List<object>();

            foreach (Button b in this.selectedButtons)
            {
                temp.Add(items[this.buttons.IndexOf(b)].Value);
            }

            return temp;
        }
    }

    /// <summary>
    /// Preserve keeps every member when the linker runs.
    /// </summary>
    [global::Android.Runtime.Preserve(AllMembers = true)]
    class MiracleStackLayoutRenderer : VisualElementRenderer<StackLayout>
    {
        private MiracleStackLayout layout;
        /// <summary>
        /// Cleared whenever the size changes, so OnDraw rebuilds the border stroke once for the new
        /// size.
        /// </summary>
        private bool isDrawn = false;
        private ShapeDrawable border;
        /// <summary>
        /// The loaded background image, kept so the border can be layered over it.
        /// </summary>
        private BitmapDrawable bitmapDrawable;

        public MiracleStackLayoutRenderer(Android.Content.Context context) : base(context)
        {
            // Android skips OnDraw for view groups unless this is turned off, and OnDraw is where
            // the border is built.
            this.SetWillNotDraw(false);
        }

        /// <summary>
        /// Errors from the base dispose are logged, and Cleanup still runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                BraraTor.Logging.Logger.GetInstance("MiracleStackLayoutRenderer_Android").log(BraraTor.Logging.Logger.LogLevel.ERROR, "Error in disposing StackLayout", e);
            }

            Cleanup();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            this.isDrawn = false;
        }

        private void Cleanup()
        {
            this.layout = null;

            if (this.border != null)
            {
                this.border.Dispose();
                this.border = null;
            }

            if (this.bitmapDrawable != null)
            {
                this.bitmapDrawable.Dispose();
                this.bitmapDrawable = null;
            }
        }

        /// <summary>
        /// The new element is cast directly to MiracleStackLayout. When it has a background image,
        /// the bitmap loads asynchronously, and the callback sets the background to the image with
        /// the border on top if one already exists.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
        {
            base.OnElementChanged(e);

            this.layout = (MiracleStackLayout)e.NewElement;

            if (this.layout.BackgroundImageSource != null)
            {
                this.LoadBitmapAsync(this.layout.BackgroundImageSource, (Bitmap bitmap) => {
                    this.bitmapDrawable = new BitmapDrawable(bitmap);
                    LayerDrawable _drawables;
                    if (this.border != null)
                    {
                        _drawables = new LayerDrawable(new Drawable[] { this.bitmapDrawable, this.border });
                    }
                    else
                    {
                        _drawables = new LayerDrawable(new Drawable[] { this.bitmapDrawable });
                    }
                    this.Background = _drawables;

                    this.UpdateLayout();
                });
            }
        }

        /// <summary>
        /// Builds the border only when the layout has positive width and height, a positive
        /// BorderWidth and a non-default BorderColor, and isDrawn is false. Any previous stroke is
        /// disposed and replaced. The background becomes the image with the border over it, or the
        /// border alone.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            if (this.layout.Width > 0 && this.layout.Height > 0 && this.layout.BorderWidth > 0 && this.layout.BorderColor != Color.Default && this.isDrawn == false)
            {
                float borderWidth = this.layout.BorderWidth;
                this.isDrawn = true;
                if (this.border != null)
                {
                    this.border.Dispose();
                    this.border = null;
                }
                this.border = new ShapeDrawable();
                this.border.Paint.Color = this.layout.BorderColor.ToAndroid();
                this.border.Paint.StrokeWidth = borderWidth;
                this.border.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

                LayerDrawable _drawables;
                if (this.bitmapDrawable != null)
                {
                    _drawables = new LayerDrawable(new Drawable[] { this.bitmapDrawable, this.border });
                }
                else
                {
                    _drawables = new LayerDrawable(new Drawable[] { this.border });
                }

                this.Background = _drawables;
            }
        }

        /// <summary>
        /// The caller continues at once; onComplete receives the loaded bitmap after the await
        /// finishes.
        /// </summary>
        async void LoadBitmapAsync(ImageSource source, Action<Bitmap> onComplete)
        {
            var handler = GetHandler(source);
            var returnValue = await handler.LoadImageAsync(source, this.Context);

            onComplete(returnValue);
        }

        /// <summary>
        /// Chooses the handler by source type: URI, file or stream; any other source type yields
        /// null.
        /// </summary>
        static IImageSourceHandler GetHandler(ImageSource source)
        {
            IImageSourceHandler returnValue = null;
            if (source is UriImageSource)
            {
                returnValue = new ImageLoaderSourceHandler();
            }
            else if (source is FileImageSource)
            {
                returnValue = new FileImageSourceHandler();

            }
            else if (source is StreamImageSource)
            {
                returnValue = new StreamImagesourceHandler();
            }
            return returnValue;
        }
    }
}
