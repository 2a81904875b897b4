/*
 * A ListView that shows a separate centred label whenever its ItemsSource is null or has no items.
 * Replacing ItemsSource runs OnPropertyChanged, which moves the CollectionChanged subscription
 * from the old source to the new one. That way, adds and removes on an observable collection
 * repeat the same emptiness check. The label exists only in emptyLabel, and emptyView exposes it
 * for the owner to place. If a source was set, Dispose clearing ItemsSource also passes through
 * OnPropertyChanged, which drops the subscription and shows the label.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// List view with a message shown while it has no items. The message view, emptyView, is
    /// placed by the owner in the same layout, just before the list.
    /// </summary>
    public class MiracleListView : ListView, IMiracleBindableObject, IDisposable
    {
        private readonly MiracleLabel emptyLabel = new MiracleLabel
        {
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(10)
        };

        private INotifyCollectionChanged observedItems;

        public View emptyView { get { return emptyLabel; } }

        public string EmptyMessage
        {
            get { return emptyLabel.Text; }
            set { emptyLabel.Text = value; }
        }

        public bool IsScrollable { get; set; } = true;

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "ItemsSource");
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                // The previous source is unhooked first, so a collection that has been replaced no
                // longer toggles this list's label.
                if (observedItems != null)
                    observedItems.CollectionChanged -= Items_CollectionChanged;
                observedItems = ItemsSource as INotifyCollectionChanged;
                if (observedItems != null)
                    observedItems.CollectionChanged += Items_CollectionChanged;
                UpdateEmptyView();
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateEmptyView();
        }

        private void UpdateEmptyView()
        {
            var items = ItemsSource as IEnumerable;
            // Only the first MoveNext matters. One item or more hides the label, while a null
            // source or one with zero items shows it.
            emptyLabel.IsVisible = items == null || !items.GetEnumerator().MoveNext();
        }

        public void Dispose()
        {
            ItemsSource = null;
            ItemTemplate = null;
        }
    }
}
