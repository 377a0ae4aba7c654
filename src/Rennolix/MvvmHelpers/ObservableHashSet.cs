using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Rennolix.MvvmHelpers
{
    /// <summary>
    /// Set of distinct items, by the given comparer, that tells bound lists when it changes.
    /// </summary>
    public class ObservableHashSet<T> : ICollection<T>, INotifyCollectionChanged
    {
        private readonly HashSet<T> _items;

        public ObservableHashSet(IEqualityComparer<T> comparer)
        {
            _items = new HashSet<T>(comparer);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// False, and no change is told, when an equal item is already there.
        /// </summary>
        public bool Add(T item)
        {
            if (!_items.Add(item))
                return false;
            // A set has no stable index for the new item, so lists are told to read it all again.
            OnCollectionReset();
            return true;
        }

        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        public void Clear()
        {
            _items.Clear();
            OnCollectionReset();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            if (!_items.Remove(item))
                return false;
            OnCollectionReset();
            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void OnCollectionReset()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
