using System.Collections.Generic;
using System.Collections.ObjectModel;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Pages of a form shown one at a time, chosen by swiping or by a tab strip or drop-down of
    /// the titles. Children and Titles go by the same index; ChildControls holds each page's
    /// control keyed by control ID.
    /// </summary>
    public class MiraclePagerView : View, IMiracleBindableObject, IMiracleCompoundObject
    {
        /// <summary>
        /// How the page titles are offered; the values follow the service's selector styles.
        /// </summary>
        public enum PagerSelectorStyle
        {
            None,
            TabView,
            Select
        }

        public static readonly BindableProperty SelectedPageProperty =
            BindableProperty.Create("SelectedPage", typeof(int), typeof(MiraclePagerView), 0, BindingMode.TwoWay);

        public static readonly BindableProperty SelectorStyleProperty =
            BindableProperty.Create("SelectorStyle", typeof(PagerSelectorStyle), typeof(MiraclePagerView), PagerSelectorStyle.TabView);

        public static readonly BindableProperty AllowSwipeProperty =
            BindableProperty.Create("AllowSwipe", typeof(bool), typeof(MiraclePagerView), true);

        public static readonly BindableProperty LazyLoadPagesProperty =
            BindableProperty.Create("LazyLoadPages", typeof(bool), typeof(MiraclePagerView), false);

        public MiraclePagerView()
        {
            // The pages belong to this view, so they take its binding context.
            Children.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (View page in e.NewItems)
                    {
                        page.Parent = this;
                        SetInheritedBindingContext(page, BindingContext);
                    }
                }
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var page in Children)
                SetInheritedBindingContext(page, BindingContext);
        }

        public ObservableCollection<View> Children { get; } = new ObservableCollection<View>();

        public List<string> Titles { get; } = new List<string>();

        public Dictionary<int, View> ChildControls { get; } = new Dictionary<int, View>();

        public int SelectedPage
        {
            get { return (int)GetValue(SelectedPageProperty); }
            set { SetValue(SelectedPageProperty, value); }
        }

        public PagerSelectorStyle SelectorStyle
        {
            get { return (PagerSelectorStyle)GetValue(SelectorStyleProperty); }
            set { SetValue(SelectorStyleProperty, value); }
        }

        public bool AllowSwipe
        {
            get { return (bool)GetValue(AllowSwipeProperty); }
            set { SetValue(AllowSwipeProperty, value); }
        }

        public bool LazyLoadPages
        {
            get { return (bool)GetValue(LazyLoadPagesProperty); }
            set { SetValue(LazyLoadPagesProperty, value); }
        }

        public Color TextColor { get; set; }
        public Color TabBackgroundColor { get; set; }
        public Color SelectedTabTextColor { get; set; }
        public Color SelectedTabBackgroundColor { get; set; }

        /// <summary>
        /// Where the title selector is drawn, set by the platform renderer.
        /// </summary>
        public Rectangle HeaderBounds { get; set; }

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "SelectedPage");
        }
    }
}
