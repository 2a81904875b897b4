/*
 * Keeps a live projection of a base ObservableCollection, mapping each item through filter. Adds
 * and removes are mirrored by position, and any other change rebuilds the whole list, so the
 * projection stays index-aligned with the base.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace BraraTor.Data.Models
{
    public class SelectedObservableCollection<S, T> : ObservableCollection<T>, IDisposable
    {
        private ObservableCollection<S> baseCollection;
        private Func<S, T> filter;

        public SelectedObservableCollection(ObservableCollection<S> baseCollection, Func<S, T> filter)
        {
            this.baseCollection = baseCollection;
            this.filter = filter;
            // The constructor rebuilds and then Bind rebuilds again, so the collection is
            // populated before the handler attaches.
            UpdateCollection();
            Bind();
        }

        /// <summary>
        /// Calling Bind twice without UnBind subscribes the handler twice. It rebuilds on attach to
        /// catch changes missed while unbound.
        /// </summary>
        public void Bind()
        {
            baseCollection.CollectionChanged += baseCollection_CollectionChanged;
            UpdateCollection();
        }

        public void UnBind()
        {
            baseCollection.CollectionChanged -= baseCollection_CollectionChanged;
        }

        private void baseCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Reset events carry neither NewItems nor OldItems, so they are matched by action and
            // trigger a full rebuild.
            if (e.NewItems != null || e.OldItems != null || e.Action == NotifyCollectionChangedAction.Reset)
                UpdateCollection(e);
        }

        private void UpdateCollection(NotifyCollectionChangedEventArgs e = null)
        {
            // Added items are projected and inserted at NewStartingIndex plus their offset. For
            // example, two items added at index 3 land at 3 and 4.
            if (e != null && e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                var i = 0;
                foreach (var newItem in e.NewItems)
                {
                    this.Insert(e.NewStartingIndex + i, filter((S)newItem));
                    i = i + 1;
                }
            }
            else if (e != null && e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    // The same index is removed once per old item because each removal shifts
                    // later items down. For example, removing two items from index 1 removes index
                    // 1 twice.
                    this.RemoveAt(e.OldStartingIndex);
                }
            }
            else
            {

                // Replace, Move, Reset and the initial call fall through to a full rebuild from
                // the base collection.
                this.RemoveAll();
                foreach (var c in baseCollection.Select(filter))
                {
                    this.Add(c);
                }
            }
        }

        public void Dispose()
        {
            baseCollection.CollectionChanged -= baseCollection_CollectionChanged;
            // After Dispose, filter is null, so Bind or any rebuild must not run again.
            filter = null;
        }
    }
}
