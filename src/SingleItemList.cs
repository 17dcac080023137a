/*
 * A read-only, fixed-size list that always holds exactly one item. It implements the generic and
 * non-generic collection interfaces explicitly, so its members are reachable only through an
 * interface reference. Index 0 is the only valid index, and every mutator throws
 * NotSupportedException. Enumeration goes through a nested enumerator that yields the item once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

sealed class SingleItemList<T> :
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

    public SingleItemList(T item)
    {
        m_Item = item;
    }

    IEnumerator IEnumerable.GetEnumerator() => new SingleItemEnumerator(m_Item);

    int ICollection.Count => 1;

    bool ICollection.IsSynchronized => false;

    /// <summary>
    /// The list returns itself as the lock object.
    /// </summary>
    object ICollection.SyncRoot => this;

    /// <summary>
    /// Writes the single item at index. Array.SetValue throws if the index is outside the array or
    /// the item does not fit its element type.
    /// </summary>
    void ICollection.CopyTo(Array array, int index)
    {
        array.SetValue(m_Item, index);
    }

    object IList.this[int index]
    {
        get
        {
            // Any other index, negative ones included, throws IndexOutOfRangeException.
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
    /// The value is cast to T. A value of another type throws InvalidCastException, and null throws
    /// NullReferenceException when T is a value type.
    /// </summary>
    bool IList.Contains(object value) => EqualityComparer<T>.Default.Equals(m_Item, (T)value);

    /// <summary>
    /// The result is 0 on a match and -1 otherwise. With item 5, IndexOf(5) gives 0 and IndexOf(6)
    /// gives -1.
    /// </summary>
    int IList.IndexOf(object value) => EqualityComparer<T>.Default.Equals(m_Item, (T)value) ? 0 : -1;

    void IList.Insert(int index, object value) => throw new NotSupportedException();

    void IList.Remove(object value) => throw new NotSupportedException();

    void IList.RemoveAt(int index) => throw new NotSupportedException();

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => new SingleItemEnumerator(m_Item);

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

    /// <summary>
    /// The array needs room at arrayIndex, or the array access throws.
    /// </summary>
    void ICollection<T>.CopyTo(T[] array, int arrayIndex)
    {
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
    /// Current returns the item in every state, even before MoveNext is called.
    /// </summary>
    sealed class SingleItemEnumerator : IDisposable, IEnumerator, IEnumerator<T>
    {
        readonly T m_Item;
        bool m_Done;

        public SingleItemEnumerator(T item)
        {
            m_Item = item;
        }

        object IEnumerator.Current => m_Item;

        T IEnumerator<T>.Current => m_Item;

        /// <summary>
        /// Starting with m_Done false, the first call sets it and returns true, and every later
        /// call returns false until Reset.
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
            // Clearing the flag lets the single item be enumerated again.
            m_Done = false;
        }

        void IDisposable.Dispose()
        {
        }
    }
}
