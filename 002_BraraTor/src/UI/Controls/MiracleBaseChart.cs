/*
 * Abstract chart control. Its bindable properties hold the data and display settings, and the
 * constructor runs InitializeProperties. InitializeProperties asks the subclass's BuildSeries for
 * an array of series, puts them in place of the Chart's current series, copies ShowLegend and
 * ColorEach onto each one, and ends with the SetDrawLabelsInside hook. Every property change is
 * routed through HandlePropertyChanged. A change of DataSource, KeyBinding, ValueBinding,
 * ColorEach or ShowLegend rebuilds all series, and a change of DrawLabelsInside only re-runs the
 * label hook. No branch here reacts to the other properties.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Chart of a form. DataSource holds the items; KeyBinding and ValueBinding are expressions
    /// giving each item's label and value. The series are built again whenever the data changes.
    /// </summary>
    public abstract class MiracleBaseChart : View, IMiracleBindableObject
    {
        /// <summary>
        /// What a data label shows; the values follow the service's label styles.
        /// </summary>
        public enum LabelStyles
        {
            Value, Percent, Label, LabelPercent, LabelValue, Legend, PercentTotal, LabelPercentTotal,
            XValue, XY, SeriesTitle, PointIndex, PercentRelative, LabelOrValue
        }

        /// <summary>
        /// DataSource defaults to null, so BuildSeries is called with no data during construction
        /// and must cope with that. MiracleCartesianChart does, by leaving its series empty.
        /// KeyBinding and ValueBinding default to the expressions "[0]" and "[1]", which a subclass
        /// evaluates against each item.
        /// </summary>
        public static readonly BindableProperty DataSourceProperty = Create("DataSource", typeof(IEnumerable), null);
        public static readonly BindableProperty KeyBindingProperty = Create("KeyBinding", typeof(string), "[0]");
        public static readonly BindableProperty ValueBindingProperty = Create("ValueBinding", typeof(string), "[1]");
        public static readonly BindableProperty DisplayNameProperty = Create("DisplayName", typeof(string), null);
        public static readonly BindableProperty AllowSelectProperty = Create("AllowSelect", typeof(bool), false);
        public static readonly BindableProperty ShowLabelsProperty = Create("ShowLabels", typeof(bool), true);
        public static readonly BindableProperty ShowLegendProperty = Create("ShowLegend", typeof(bool), false);
        public static readonly BindableProperty ShowLeftAxisProperty = Create("ShowLeftAxis", typeof(bool), true);
        public static readonly BindableProperty ShowRightAxisProperty = Create("ShowRightAxis", typeof(bool), false);
        public static readonly BindableProperty ShowTopAxisProperty = Create("ShowTopAxis", typeof(bool), false);
        public static readonly BindableProperty ShowBottomAxisProperty = Create("ShowBottomAxis", typeof(bool), true);
        public static readonly BindableProperty ColorEachProperty = Create("ColorEach", typeof(bool), true);
        public static readonly BindableProperty PaletteProperty = Create("Palette", typeof(Color[]), null);
        public static readonly BindableProperty TextColorProperty = Create("TextColor", typeof(Color), Color.Default);
        public static readonly BindableProperty DrawLabelsInsideProperty = Create("DrawLabelsInside", typeof(bool), false);
        public static readonly BindableProperty LabelFontSizeProperty = Create("LabelFontSize", typeof(int), 0);
        public static readonly BindableProperty LabelTextColorProperty = Create("LabelTextColor", typeof(Color), Color.Default);
        public static readonly BindableProperty LabelStyleProperty = Create("LabelStyle", typeof(LabelStyles), LabelStyles.Value);

        /// <summary>
        /// Registers every property with MiracleBaseChart as owner, so subclasses share them. None
        /// has a change callback; changes are observed only through the OnPropertyChanged override.
        /// </summary>
        private static BindableProperty Create(string name, System.Type type, object defaultValue)
        {
            return BindableProperty.Create(name, type, typeof(MiracleBaseChart), defaultValue);
        }

        public IEnumerable DataSource { get { return (IEnumerable)GetValue(DataSourceProperty); } set { SetValue(DataSourceProperty, value); } }
        public string KeyBinding { get { return (string)GetValue(KeyBindingProperty); } set { SetValue(KeyBindingProperty, value); } }
        public string ValueBinding { get { return (string)GetValue(ValueBindingProperty); } set { SetValue(ValueBindingProperty, value); } }
        public string DisplayName { get { return (string)GetValue(DisplayNameProperty); } set { SetValue(DisplayNameProperty, value); } }
        public bool AllowSelect { get { return (bool)GetValue(AllowSelectProperty); } set { SetValue(AllowSelectProperty, value); } }
        public bool ShowLabels { get { return (bool)GetValue(ShowLabelsProperty); } set { SetValue(ShowLabelsProperty, value); } }
        public bool ShowLegend { get { return (bool)GetValue(ShowLegendProperty); } set { SetValue(ShowLegendProperty, value); } }
        public bool ShowLeftAxis { get { return (bool)GetValue(ShowLeftAxisProperty); } set { SetValue(ShowLeftAxisProperty, value); } }
        public bool ShowRightAxis { get { return (bool)GetValue(ShowRightAxisProperty); } set { SetValue(ShowRightAxisProperty, value); } }
        public bool ShowTopAxis { get { return (bool)GetValue(ShowTopAxisProperty); } set { SetValue(ShowTopAxisProperty, value); } }
        public bool ShowBottomAxis { get { return (bool)GetValue(ShowBottomAxisProperty); } set { SetValue(ShowBottomAxisProperty, value); } }
        public bool ColorEach { get { return (bool)GetValue(ColorEachProperty); } set { SetValue(ColorEachProperty, value); } }
        public Color[] Palette { get { return (Color[])GetValue(PaletteProperty); } set { SetValue(PaletteProperty, value); } }
        public Color TextColor { get { return (Color)GetValue(TextColorProperty); } set { SetValue(TextColorProperty, value); } }
        public bool DrawLabelsInside { get { return (bool)GetValue(DrawLabelsInsideProperty); } set { SetValue(DrawLabelsInsideProperty, value); } }
        public int LabelFontSize { get { return (int)GetValue(LabelFontSizeProperty); } set { SetValue(LabelFontSizeProperty, value); } }
        public Color LabelTextColor { get { return (Color)GetValue(LabelTextColorProperty); } set { SetValue(LabelTextColorProperty, value); } }
        public LabelStyles LabelStyle { get { return (LabelStyles)GetValue(LabelStyleProperty); } set { SetValue(LabelStyleProperty, value); } }

        /// <summary>
        /// The chart model the platform draws.
        /// </summary>
        public Chart Chart { get; } = new Chart();

        /// <summary>
        /// The series built from the current data.
        /// </summary>
        public Series[] Series { get; private set; }

        /// <summary>
        /// The virtual InitializeProperties, and with it the abstract BuildSeries, runs here before
        /// the subclass constructor body and before any object-initializer assignments. BuildSeries
        /// therefore sees those subclass settings still unset on this first build.
        /// </summary>
        protected MiracleBaseChart()
        {
            InitializeProperties();
        }

        protected abstract Series[] BuildSeries();

        /// <summary>
        /// Builds the series from the data and applies the settings to them.
        /// </summary>
        protected virtual void InitializeProperties()
        {
            // Each rebuild replaces the whole array. BuildSeries must return a non-null array,
            // because the next lines add it to the chart and enumerate it.
            Series = BuildSeries();
            // Clearing first drops the previous build's series, so a rebuild does not stack new
            // series on top of old ones.
            Chart.Series.Clear();
            Chart.Series.AddRange(Series);
            foreach (var serie in Series)
            {
                serie.ShowInLegend = ShowLegend;
                serie.ColorEach = ColorEach;
            }
            // Called last so that the hook works on the series just added, not on the previous
            // ones.
            SetDrawLabelsInside();
        }

        /// <summary>
        /// Empty by default; subclasses override it to place labels on their own series type.
        /// </summary>
        public virtual void SetDrawLabelsInside()
        {
        }

        /// <summary>
        /// The base call raises PropertyChanged before the rebuild below, so outside listeners
        /// still see the previous Series array when they are notified.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            HandlePropertyChanged(propertyName);
        }

        public virtual void HandlePropertyChanged(string propertyName = null)
        {
            // BindableObject raises no change when a property is set to the value it already
            // holds. Adding items to the same DataSource collection therefore triggers no rebuild;
            // a new collection has to be assigned.
            if (propertyName == DataSourceProperty.PropertyName || propertyName == KeyBindingProperty.PropertyName
                || propertyName == ValueBindingProperty.PropertyName || propertyName == ColorEachProperty.PropertyName
                || propertyName == ShowLegendProperty.PropertyName)
            {
                InitializeProperties();
            }
            else if (propertyName == DrawLabelsInsideProperty.PropertyName)
            {
                SetDrawLabelsInside();
            }
        }

        /// <summary>
        /// These interface members are plain auto-properties; nothing in this class reads them.
        /// </summary>
        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public virtual BindableProperty GetBindableProperty(string property)
        {
            // Each control in these files passes the name of its main bindable property as the
            // last argument; the chart passes "DataSource". The method is virtual here, so
            // subclasses may change the lookup.
            return UIUtils.GetBindableProperty(GetType(), property, "DataSource");
        }
    }
}
