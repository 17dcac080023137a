/*
 * Wraps one item as an immutable one-element list behind the generic and non-generic list,
 * collection and enumerable interfaces. All members are explicit interface implementations. Reads
 * accept only index 0, and every operation that would add, remove, clear or replace throws
 * NotSupportedException. A nested enumerator walks the one item a single time per pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;

sealed class WrappedItemList<T> :
    IEnumerable,
    ICollection,
    IList,
    IEnumerable<T>,
    IReadOnlyCollection<T>,
    IReadOnlyList<T>,
    ICollection<T>,
    IList<T>
{
    readonly T m_Item;

    public WrappedItemList(T item)
    {
        m_Item = item;
    }

    IEnumerator IEnumerable.GetEnumerator() => new WrappedItemEnumerator(m_Item);

    int ICollection.Count => 1;

    bool ICollection.IsSynchronized => false;

    /// <summary>
    /// The list itself serves as the synchronization object.
    /// </summary>
    object ICollection.SyncRoot => this;

    void ICollection.CopyTo(Array array, int index)
    {
        // SetValue throws when index is out of the array's range or the item cannot be stored in
        // it.
        array.SetValue(m_Item, index);
    }

    object IList.this[int index]
    {
        get
        {
            // Index 0 alone is accepted. Any other, such as 1 or -1, throws
            // IndexOutOfRangeException.
            if (index != 0)
                throw new IndexOutOfRangeException();
            return m_Item;
        }
        set => throw new NotSupportedException();
    }

    bool IList.IsFixedSize => true;

    bool IList.IsReadOnly => true;

    int IList.Add(object value) => throw new NotSupportedException();

    void IList.Clear() => throw new NotSupportedException();

    /// <summary>
    /// The cast to T throws InvalidCastException for a value of another type, and
    /// NullReferenceException for null when T is a value type.
    /// </summary>
    bool IList.Contains(object value) => EqualityComparer<T>.Default.Equals(m_Item, (T)value);

    /// <summary>
    /// With item "a", IndexOf("a") yields 0 and IndexOf("b") yields -1.
    /// </summary>
    int IList.IndexOf(object value) => EqualityComparer<T>.Default.Equals(m_Item, (T)value) ? 0 : -1;

    void IList.Insert(int index, object value) => throw new NotSupportedException();

    void IList.Remove(object value) => throw new NotSupportedException();

    void IList.RemoveAt(int index) => throw new NotSupportedException();

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => new WrappedItemEnumerator(m_Item);

    int IReadOnlyCollection<T>.Count => 1;

    T IReadOnlyList<T>.this[int index]
    {
        get
        {
            if (index != 0)
                throw new IndexOutOfRangeException();
            return m_Item;
        }
    }

    int ICollection<T>.Count => 1;

    bool ICollection<T>.IsReadOnly => true;

    void ICollection<T>.Add(T item) => throw new NotSupportedException();

    void ICollection<T>.Clear() => throw new NotSupportedException();

    bool ICollection<T>.Contains(T item) => EqualityComparer<T>.Default.Equals(m_Item, item);

    void ICollection<T>.CopyTo(T[] array, int arrayIndex)
    {
        // Only one slot is written. arrayIndex must lie inside the array, or the array indexer
        // throws.
        array[arrayIndex] = m_Item;
    }

    bool ICollection<T>.Remove(T item) => throw new NotSupportedException();

    T IList<T>.this[int index]
    {
        get
        {
            if (index != 0)
                throw new IndexOutOfRangeException();
            return m_Item;
        }
        set => throw new NotSupportedException();
    }

    int IList<T>.IndexOf(T item) => EqualityComparer<T>.Default.Equals(m_Item, item) ? 0 : -1;

    void IList<T>.Insert(int index, T item) => throw new NotSupportedException();

    void IList<T>.RemoveAt(int index) => throw new NotSupportedException();

    /// <summary>
    /// The enumerator holds its own copy of the item reference and a done flag. Current does not
    /// depend on the flag.
    /// </summary>
    sealed class WrappedItemEnumerator : IDisposable, IEnumerator, IEnumerator<T>
    {
        readonly T m_Item;
        bool m_Done;

        public WrappedItemEnumerator(T item)
        {
            m_Item = item;
        }

        object IEnumerator.Current => m_Item;

        T IEnumerator<T>.Current => m_Item;

        /// <summary>
        /// The first call flips m_Done and reports one element. Each later call reports the end.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            if (!m_Done)
            {
                m_Done = true;
                return true;
            }
            return false;
        }

        void IEnumerator.Reset()
        {
            // After Reset the next MoveNext returns true again.
            m_Done = false;
        }

        void IDisposable.Dispose()
        {
        }
    }
}
