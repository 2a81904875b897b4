/*
 * Turns a control sent by the service into a stored DO, then turns that DO into a Xamarin.Forms
 * view and manages the view's life. ToControlDO picks the concrete subclass; RenderView gets the
 * subclass's view from GetRenderedView and finishes it with SetProperties. The lifecycle methods
 * each handle this control's own bindings or actions and then call a matching OnChildren hook,
 * which compound subclasses override to pass the call on to their children. The action handlers
 * bound in OnAppearing are kept per view in boundActions until OnDisappearing unbinds them, so
 * every appearing needs a matching disappearing or destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraraTor.Data.Bindings;
using BraraTor.Data.Bindings.Converters;
using BraraTor.MMPServiceClient;
using BraraTor.Security;
using BraraTor.UI.Pages.Dynamic;
using BraraTor.UI.Theme;
using BraraTor.UI.Utils;
using Miracle.Expressions;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Local copy of a page control and the base of every control DO. A subclass builds its view
    /// in GetRenderedView; RenderView then applies the common properties, and the page calls
    /// OnInitialized (bindings), OnAppearing (actions bound), OnDisappearing (actions unbound) and
    /// OnDestroy on the view it got.
    /// </summary>
    public abstract class ControlDO
    {
        /// <summary>
        /// What a subclass's GetRenderedView returns: the view itself plus flags that RenderView
        /// passes to its caller through out parameters.
        /// </summary>
        public class ViewRendereResult
        {
            /// <summary>
            /// Null when the subclass produces no view; RenderView then skips SetProperties and
            /// returns null.
            /// </summary>
            public View View { get; set; }
            /// <summary>
            /// The deepest last view, for controls that hold others.
            /// </summary>
            public View LastChild { get; set; }
            /// <summary>
            /// Tells the caller the view already scrolls; RenderView also sets its out flag when
            /// only ContainsListView is true.
            /// </summary>
            public bool ContainsScrollView { get; set; }
            /// <summary>
            /// Passed unchanged to RenderView's containsChart out parameter.
            /// </summary>
            public bool ContainsChart { get; set; }
            /// <summary>
            /// Never returned on its own: RenderView merges it into containsScrollView.
            /// </summary>
            public bool ContainsListView { get; set; }
        }

        /// <summary>
        /// The handlers OnBindAction returned, per rendered view, so that the same control rendered
        /// in several list cells unbinds each one.
        /// </summary>
        private Dictionary<View, List<KeyValuePair<ActionDO, object>>> boundActions = new Dictionary<View, List<KeyValuePair<ActionDO, object>>>();

        #region Persisted properties

        /// <summary>
        /// The service's control ID, used as the table key and copied onto bindable views in
        /// SetProperties.
        /// </summary>
        [PrimaryKey]
        public int ID { get; set; }
        public int AppID { get; set; }
        public int PageID { get; set; }
        public int ParentID { get; set; }
        /// <summary>
        /// Set as the view's AutomationId.
        /// </summary>
        public string Identifier { get; set; }
        public string ControlType { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Tag { get; set; }
        public string ParentTag { get; set; }
        public int ControlOrder { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Hidden wins over Visible: SetProperties hides the view when either Visible is false or
        /// Hidden is true.
        /// </summary>
        public bool Hidden { get; set; }
        public bool Required { get; set; }
        /// <summary>
        /// Disables only this control; PageContext.ReadOnly disables every control of the page the
        /// same way.
        /// </summary>
        public bool ReadOnly { get; set; }
        public bool PdfVisible { get; set; }
        /// <summary>
        /// These four sizes are applied only when above 0, so 0 leaves the view's own sizing.
        /// </summary>
        public decimal Height { get; set; }
        public decimal Width { get; set; }
        public decimal MinHeight { get; set; }
        public decimal MinWidth { get; set; }
        /// <summary>
        /// Starts at 1, so a DO built with the parameterless constructor is fully opaque unless a
        /// value is set.
        /// </summary>
        public double Opacity { get; set; } = 1;
        /// <summary>
        /// Hex text; an empty value leaves the view's color untouched, and text that Color.FromHex
        /// rejects gives Color.Default.
        /// </summary>
        public string BackgroundColor { get; set; }
        public string BackgroundImage { get; set; }
        /// <summary>
        /// The service's LayoutOptions as int.
        /// </summary>
        public int HorizontalOptions { get; set; }
        /// <summary>
        /// Read through GetLayoutOption; a value it does not know gives Fill.
        /// </summary>
        public int VerticalOptions { get; set; }
        /// <summary>
        /// "left,top,right,bottom", as GetThickness reads it.
        /// </summary>
        public string Padding { get; set; }
        /// <summary>
        /// Same format as Padding, but applied to every view, while Padding only reaches Layout
        /// views.
        /// </summary>
        public string Margin { get; set; }

        #endregion

        #region Non persisted properties

        /// <summary>
        /// Filled from the service with empty lists for missing ones; a DO made by the
        /// parameterless constructor keeps null here, which is why OnAppearing and OnInitialized
        /// check for null.
        /// </summary>
        [Ignore]
        public List<ActionDO> Actions { get; set; }
        [Ignore]
        public List<BindingDO> Bindings { get; set; }
        [Ignore]
        public List<ValidationDO> Validations { get; set; }
        [Ignore]
        public List<PermissionDO> Permissions { get; set; }
        [Ignore]
        public List<MappingDO> Mappings { get; set; }

        #endregion

        /// <summary>
        /// Used when the DO is read back from the database; the non-persisted lists stay null until
        /// set.
        /// </summary>
        public ControlDO()
        {
        }

        public ControlDO(Control control)
        {
            ID = control.ID;
            AppID = control.appID;
            PageID = control.pageID;
            ParentID = control.parentID;
            Identifier = control.identifier;
            ControlType = control.controlType;
            Title = control.title;
            Description = control.description;
            Tag = control.tag;
            ParentTag = control.parentTag;
            ControlOrder = control.controlOrder;
            Enabled = control.enabled;
            Visible = control.visible;
            Hidden = control.hidden;
            Required = control.isRequired;
            ReadOnly = control.readOnly;
            PdfVisible = control.pdfVisible;
            // Height, width and their minimums are kept as decimal here and converted to double
            // only when applied to the view.
            Height = control.height;
            Width = control.width;
            MinHeight = control.minHeight;
            MinWidth = control.minWidth;
            // The service's opacity value is narrowed to double here, the type Xamarin.Forms uses.
            Opacity = (double)control.opacity;
            BackgroundColor = control.backgroundColor;
            BackgroundImage = control.backgroundImage;
            HorizontalOptions = (int)control.HorizontalOptions;
            VerticalOptions = (int)control.VerticalOptions;
            // A missing padding leaves Padding null, which GetThickness reads as 0 on all sides.
            // Example: left 5, top 10, right 5, bottom 10 becomes "5,10,5,10".
            if (control.padding != null)
                Padding = string.Join(",", control.padding.left, control.padding.top, control.padding.right, control.padding.bottom);
            if (control.margin != null)
                Margin = string.Join(",", control.margin.left, control.margin.top, control.margin.right, control.margin.bottom);

            // A null list from the service becomes an empty one, so each of these five lists is
            // non-null for a DO built here.
            Actions = (control.actions ?? new List<MMPServiceClient.Action>()).Select(a => new ActionDO(a)).ToList();
            Bindings = (control.bindings ?? new List<MMPServiceClient.Binding>()).Select(b => new BindingDO(b)).ToList();
            Validations = (control.validations ?? new List<ControlValidation>()).Select(v => new ValidationDO(v)).ToList();
            Permissions = (control.permissions ?? new List<Permission>()).Select(p => new PermissionDO(p)).ToList();
            Mappings = (control.mappings ?? new List<Mapping>()).Select(m => new MappingDO(m)).ToList();
        }

        /// <summary>
        /// Builds the DO of the control's concrete type, as a child of parentID; null for a type
        /// that has none.
        /// </summary>
        public static ControlDO ToControlDO(Control control, int parentID)
        {
            // The first matching type wins, so if one listed type derives from another, it has to
            // be tested before it.
            ControlDO result = null;
            if (control is PageLayout) result = new PageLayoutDO(control as PageLayout);
            else if (control is PageSubform) result = new PageSubformDO(control as PageSubform);
            else if (control is LabelControl) result = new LabelControlDO(control as LabelControl);
            else if (control is TextBoxControl) result = new TextBoxControlDO(control as TextBoxControl);
            else if (control is ButtonControl) result = new ButtonControlDO(control as ButtonControl);
            else if (control is UploaderControl) result = new UploaderControlDO(control as UploaderControl);
            else if (control is ImagePickerControl) result = new ImagePickerControlDO(control as ImagePickerControl);
            else if (control is ImageControl) result = new ImageControlDO(control as ImageControl);
            else if (control is RepeaterControl) result = new RepeaterControlDO(control as RepeaterControl);
            else if (control is ListViewControl) result = new ListViewControlDO(control as ListViewControl);
            else if (control is DatePickerControl) result = new DatePickerControlDO(control as DatePickerControl);
            else if (control is SliderControl) result = new SliderControlDO(control as SliderControl);
            else if (control is SwitchControl) result = new SwitchControlDO(control as SwitchControl);
            else if (control is StepperControl) result = new StepperControlDO(control as StepperControl);
            else if (control is TimePickerControl) result = new TimePickerControlDO(control as TimePickerControl);
            else if (control is WebViewControl) result = new WebViewControlDO(control as WebViewControl);
            else if (control is PickerControl) result = new PickerControlDO(control as PickerControl);
            else if (control is TaskControl) result = new TaskControlDO(control as TaskControl);
            else if (control is SearchUserControl) result = new UserControlDO(control as SearchUserControl);
            else if (control is AutoCompleteControl) result = new AutocompleteControlDO(control as AutoCompleteControl);
            else if (control is BarCodeReaderControl) result = new BarcodeScannerControlDO(control as BarCodeReaderControl);
            else if (control is LocationControl) result = new GeoLocatorControlDO(control as LocationControl);
            else if (control is SegmentedControl) result = new SegmentedControlDO(control as SegmentedControl);
            else if (control is SignatureControl) result = new SignatureControlDO(control as SignatureControl);
            else if (control is SeparatorControl) result = new SeparatorControlDO(control as SeparatorControl);
            else if (control is PieChartControl) result = new PieChartControlDO(control as PieChartControl);
            else if (control is DonutChartControl) result = new DonutChartControlDO(control as DonutChartControl);
            else if (control is CartesianChartControl) result = new CartesianChartControlDO(control as CartesianChartControl);
            else if (control is PagerViewControl) result = new PagerViewDO(control as PagerViewControl);
            else if (control is BoxViewControl) result = new BoxViewControlDO(control as BoxViewControl);
            else if (control is DateTimePickerControl) result = new DateTimePickerControlDO(control as DateTimePickerControl);

            // A control type not listed above gives null, and ParentID is only set when a DO was
            // built.
            if (result != null)
            {
                // Replaces the parentID copied from the control in the constructor with the one
                // the caller passes.
                result.ParentID = parentID;
            }
            return result;
        }

        #region Rendering

        /// <summary>
        /// instanceID tells apart several renderings of the same control, for example in list
        /// cells; isListViewCell tells the subclass it renders inside a list view cell.
        /// </summary>
        protected abstract ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0);

        /// <summary>
        /// For callers that need no flags: it calls the full overload with isListViewCell false and
        /// drops the out values.
        /// </summary>
        public View RenderView(AppMetaDataDO metaData, PageContext context, int instanceID = 0)
        {
            bool containsScrollView, containsChart;
            View lastChild;
            return RenderView(metaData, context, out containsScrollView, out containsChart, out lastChild, false, instanceID);
        }

        /// <summary>
        /// Renders the view and applies the common properties. A list view counts as a scroll
        /// view, so the caller does not wrap it in another.
        /// </summary>
        public View RenderView(AppMetaDataDO metaData, PageContext context, out bool containsScrollView, out bool containsChart, out View lastChild, bool isListViewCell = false, int instanceID = 0)
        {
            var result = GetRenderedView(metaData, context, isListViewCell, instanceID);
            // Example: a ListView control returns ContainsListView true and ContainsScrollView
            // false, and the caller still gets containsScrollView true.
            containsScrollView = result.ContainsScrollView || result.ContainsListView;
            containsChart = result.ContainsChart;
            lastChild = result.LastChild;
            if (result.View != null)
            {
                SetProperties(result.View, metaData, context, isListViewCell, instanceID);
            }
            return result.View;
        }

        /// <summary>
        /// The properties every control has: identity, visibility, the permissions of the logged-in
        /// user, sizes, layout and background.
        /// </summary>
        protected virtual void SetProperties(View view, AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID)
        {
            // The identity comes first, so a bindable view knows its control before any binding or
            // action is attached.
            view.AutomationId = Identifier;
            var bindable = view as IMiracleBindableObject;
            if (bindable != null)
            {
                bindable.ID = ID;
                bindable.Control = this;
                bindable.IsHidden = Hidden;
            }
            var editable = view as IMiracleEditableControl;
            if (editable != null)
            {
                editable.IsRequired = Required;
                editable.Title = Title;
            }

            // The result is indexed directly by Visible and Enabled, so a control without
            // permissions still gets a value for each.
            var allowed = PermissionManager.GetAllowedPermissionTypes(Permissions, context);
            // All three must hold. Example: Visible true, Hidden false, and a Visible permission
            // that is not allowed gives a hidden view.
            view.IsVisible = Visible && !Hidden && allowed[PermissionType.Visible];
            // Four conditions: the control is enabled, it is not read-only, the page is not
            // read-only, and the user is allowed Enabled.
            view.IsEnabled = Enabled && !ReadOnly && !context.ReadOnly && allowed[PermissionType.Enabled];
            view.Opacity = Opacity;

            // The size requests are only set for values above 0, so the view keeps its default
            // sizing otherwise.
            if (Height > 0) view.HeightRequest = (double)Height;
            if (Width > 0) view.WidthRequest = (double)Width;
            if (MinHeight > 0) view.MinimumHeightRequest = (double)MinHeight;
            if (MinWidth > 0) view.MinimumWidthRequest = (double)MinWidth;

            view.HorizontalOptions = GetLayoutOption(HorizontalOptions);
            view.VerticalOptions = GetLayoutOption(VerticalOptions);
            // Margin is always set, so an empty Margin resets the view to zero margin.
            view.Margin = GetThickness(Margin);
            if (view is Xamarin.Forms.Layout)
            {
                (view as Xamarin.Forms.Layout).Padding = GetThickness(Padding);
            }
            if (!string.IsNullOrEmpty(BackgroundColor))
            {
                view.BackgroundColor = ColorFromHex(BackgroundColor);
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Binds the view's properties to the binding expressions, evaluated against the page
        /// context.
        /// </summary>
        public virtual void OnInitialized(View view, PageContext context)
        {
            // Only views that implement IMiracleBindableObject can take bindings; other views just
            // go on to the children hook.
            var bindable = view as IMiracleBindableObject;
            if (bindable != null && Bindings != null)
            {
                foreach (var bindingDO in Bindings)
                {
                    // A binding whose attribute the view does not expose, or whose expression is
                    // empty, is skipped.
                    var property = bindable.GetBindableProperty(bindingDO.ApplicableAttribute);
                    if (property == null || string.IsNullOrEmpty(bindingDO.Value))
                        continue;

                    var data = new ExpressionData(UIUtils.EscapeBinding(bindingDO.Value), context, DataContext.GetInstance(), bindingDO.LegacyMode, true) { MonitorExpression = true };
                    // The path "." binds to the binding context itself, and
                    // ExpressionValueConverter gets the ExpressionData as its converter parameter;
                    // an empty StringFormat is passed as null, so nothing is formatted.
                    var binding = new Xamarin.Forms.Binding(".", BindingMode.OneWay, new ExpressionValueConverter(), data, string.IsNullOrEmpty(bindingDO.StringFormat) ? null : bindingDO.StringFormat);
                    // When what the expression read changes, the binding is applied again and so
                    // evaluated anew; once the page is gone (no binding context) it lets go instead.
                    data.Changed += (outer, sub, name, expression) => Device.BeginInvokeOnMainThread(() =>
                    {
                        // Work is posted to the main thread because views are changed only there;
                        // setting the same binding again makes the converter run again with the
                        // new values.
                        if (view.BindingContext == null) data.Destroy();
                        else view.SetBinding(property, binding);
                    });
                    // This first SetBinding evaluates the expression; the Changed handler above
                    // only re-evaluates it later.
                    view.SetBinding(property, binding);
                }
            }
            // Runs whether or not the view took bindings, so compound controls always reach their
            // children.
            OnChildrenInitialized(view, context);
        }

        /// <summary>
        /// Binds every action of the control to the view, handing the events to handler.
        /// </summary>
        public virtual void OnAppearing(View view, PageContext context, UIActionDelegte handler)
        {
            // A view that already has bound actions is skipped, so calling appearing twice does
            // not attach handlers twice.
            if (Actions != null && !boundActions.ContainsKey(view))
            {
                var bound = new List<KeyValuePair<ActionDO, object>>();
                foreach (var action in Actions)
                {
                    // A null handler means the control has no event for the action type, and the
                    // action is left out so unbinding does not try it.
                    var actionHandler = OnBindAction(view, action, context, handler);
                    if (actionHandler != null)
                        bound.Add(new KeyValuePair<ActionDO, object>(action, actionHandler));
                }
                // Stored even when empty, which still marks the view as bound until
                // OnDisappearing.
                boundActions[view] = bound;
            }
            OnChildrenAppearing(view, context, handler);
        }

        public virtual void OnDisappearing(View view, PageContext context)
        {
            List<KeyValuePair<ActionDO, object>> bound;
            // Only views bound in OnAppearing are unbound; after removal the next OnAppearing
            // binds the view again.
            if (boundActions.TryGetValue(view, out bound))
            {
                foreach (var item in bound)
                {
                    // Each action gets back the handler object that OnBindAction returned for it,
                    // so the subclass can detach exactly that handler.
                    OnUnBindAction(view, item.Key, context, item.Value);
                }
                boundActions.Remove(view);
            }
            OnChildrenDisappearing(view, context);
        }

        public virtual void OnDestroy(View view, PageContext context)
        {
            // Unbinds this control's actions and children's actions first, then lets compound
            // controls destroy their children.
            OnDisappearing(view, context);
            OnChildrenDestroy(view, context);
        }

        /// <summary>
        /// Does nothing here; compound controls override these four hooks to pass the lifecycle on
        /// to their child views.
        /// </summary>
        protected virtual void OnChildrenInitialized(View view, PageContext context)
        {
        }

        protected virtual void OnChildrenAppearing(View view, PageContext context, UIActionDelegte handler)
        {
        }

        protected virtual void OnChildrenDisappearing(View view, PageContext context)
        {
        }

        protected virtual void OnChildrenDestroy(View view, PageContext context)
        {
        }

        /// <summary>
        /// Attaches one action to the view and returns what OnUnBindAction needs to detach it;
        /// null when the control has no event for the action type.
        /// </summary>
        protected virtual object OnBindAction(View view, ActionDO actionItem, PageContext context, UIActionDelegte handler)
        {
            // The base control has no events, so it binds nothing and OnAppearing stores an empty
            // list for the view.
            return null;
        }

        protected virtual void OnUnBindAction(View view, ActionDO actionItem, PageContext context, object handler)
        {
        }

        #endregion

        #region Helpers

        protected static string DEFAULTFONT
        {
            // Read from the current theme on each access, so a change of theme applies to views
            // rendered afterwards.
            get { return AppTheme.Current.DefaultFontName; }
        }

        /// <summary>
        /// An empty or unparseable hex string gives defaultColor.
        /// </summary>
        public Color ColorFromHex(string hex, Color defaultColor)
        {
            // Leading and trailing spaces are trimmed before parsing; an exception from
            // Color.FromHex gives defaultColor too.
            if (string.IsNullOrWhiteSpace(hex))
                return defaultColor;
            try
            {
                return Color.FromHex(hex.Trim());
            }
            catch (Exception)
            {
                return defaultColor;
            }
        }

        public Color ColorFromHex(string hex)
        {
            return ColorFromHex(hex, Color.Default);
        }

        /// <summary>
        /// Reads "left,top,right,bottom" (or one value for all sides); empty gives no thickness.
        /// </summary>
        protected Thickness GetThickness(string value)
        {
            // Any value count other than four uses the first value for all sides. Example:
            // "4,8,4,8" gives left 4, top 8, right 4, bottom 8; "6" gives 6 on every side. A part
            // that is not a number throws a FormatException.
            if (string.IsNullOrWhiteSpace(value))
                return new Thickness(0);
            // Parsed with the invariant culture, so the decimal separator is always a dot.
            var parts = value.Split(',').Select(p => double.Parse(p.Trim(), System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return parts.Length == 4 ? new Thickness(parts[0], parts[1], parts[2], parts[3]) : new Thickness(parts[0]);
        }

        /// <summary>
        /// Maps the service's LayoutOptions value to the Xamarin.Forms one of the same name.
        /// </summary>
        protected Xamarin.Forms.LayoutOptions GetLayoutOption(int option)
        {
            // Fill has no case of its own; it and any unknown value reach default.
            switch ((MMPServiceClient.LayoutOptions)option)
            {
                case MMPServiceClient.LayoutOptions.Center: return Xamarin.Forms.LayoutOptions.Center;
                case MMPServiceClient.LayoutOptions.CenterAndExpand: return Xamarin.Forms.LayoutOptions.CenterAndExpand;
                case MMPServiceClient.LayoutOptions.End: return Xamarin.Forms.LayoutOptions.End;
                case MMPServiceClient.LayoutOptions.EndAndExpand: return Xamarin.Forms.LayoutOptions.EndAndExpand;
                case MMPServiceClient.LayoutOptions.FillAndExpand: return Xamarin.Forms.LayoutOptions.FillAndExpand;
                case MMPServiceClient.LayoutOptions.Start: return Xamarin.Forms.LayoutOptions.Start;
                case MMPServiceClient.LayoutOptions.StartAndExpand: return Xamarin.Forms.LayoutOptions.StartAndExpand;
                default: return Xamarin.Forms.LayoutOptions.Fill;
            }
        }

        /// <summary>
        /// A size of 0 or less gives the platform's default size.
        /// </summary>
        protected Font GetFontSize(int fontSize, string fontName)
        {
            // In the default-size call a null font name is passed as an empty string.
            return fontSize > 0 ? FontManager.FontByDevice(fontSize, fontName) : FontManager.FontByDevice(NamedSize.Default, fontName ?? "");
        }

        /// <summary>
        /// The service's Align (Start, Center, End) as int.
        /// </summary>
        protected TextAlignment GetTextAlignment(int align)
        {
            // A plain cast, which relies on the service's Align values using the same numbers as
            // TextAlignment.
            return (TextAlignment)align;
        }

        #endregion
    }
}
