/*
 * Keeps a live, filtered copy of a base ObservableCollection by subscribing to its
 * CollectionChanged event and rebuilding the whole copy after each change. The rebuild re-adds
 * matching items in base order, so this collection raises its own change events for every item
 * each time.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
namespace BraraTor.Data.Models
{
    public class FilteredObservableCollection<T> : ObservableCollection<T>, IDisposable
    {
        private ObservableCollection<T> baseCollection;
        private Func<T, bool> filter;

        public FilteredObservableCollection(ObservableCollection<T> baseCollection, Func<T, bool> filter)
        {
            this.baseCollection = baseCollection;
            this.filter = filter;
            UpdateCollection();
            Bind();
        }

        /// <summary>
        /// Bind also rebuilds, so calling it after UnBind resynchronises changes missed while
        /// detached. Calling it twice without UnBind subscribes the handler twice.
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
            // Reset events carry no item lists, so they are recognised by their action and also
            // cause a rebuild.
            if (e.NewItems != null || e.OldItems != null || e.Action == NotifyCollectionChangedAction.Reset)
                UpdateCollection(e);
        }

        private void UpdateCollection(NotifyCollectionChangedEventArgs e = null)
        {
            // The rebuild ignores the event details: after RemoveAll, every base item that passes
            // filter is added again in base order.
            this.RemoveAll();
            foreach (var c in baseCollection.Where(filter))
            {
                this.Add(c);
            }
        }

        /// <summary>
        /// Dispose only detaches from the base collection and leaves the current items in place.
        /// </summary>
        public void Dispose()
        {
            baseCollection.CollectionChanged -= baseCollection_CollectionChanged;
        }
    }
}
