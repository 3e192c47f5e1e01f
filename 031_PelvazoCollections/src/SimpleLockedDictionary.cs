/*
 * Wraps a private Dictionary and locks on that same Dictionary around every read and write, so
 * each call is atomic on its own. Steps that must not interleave, such as check-then-add or
 * look-up-then-create, run inside one lock in TryAdd, TryRemove and GetOrAdd. The indexer, Add,
 * Remove and Clear are virtual, so a subclass can hook single writes. TryAdd, TryRemove and
 * GetOrAdd call the inner Dictionary directly and bypass those hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Collections
{
    /// <summary>
    /// A dictionary whose every operation runs under one lock, so it can be shared between
    /// threads. Enumeration, Keys and Values work on copies taken under the lock.
    /// </summary>
    [Serializable]
    public class SimpleLockedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        // The dictionary doubles as the lock, so nothing unserializable is held.
        private readonly Dictionary<TKey, TValue> _dictionary;

        public SimpleLockedDictionary()
        {
            // Uses the default equality comparer for TKey, so a null key makes the inner
            // Dictionary throw ArgumentNullException.
            _dictionary = new Dictionary<TKey, TValue>();
        }

        public SimpleLockedDictionary([NotNull] IEnumerable<KeyValuePair<TKey, TValue>> collection)
            : this()
        {
            // Goes through the virtual Add, so an override runs here too. A repeated key in the
            // collection throws ArgumentException and no object is built.
            foreach (var pair in collection)
                Add(pair.Key, pair.Value);
        }

        public virtual TValue this[TKey key]
        {
            get
            {
                // Throws KeyNotFoundException for an absent key; TryGetValue avoids that.
                lock (_dictionary)
                    return _dictionary[key];
            }
            set
            {
                // Adds the key when it is absent and replaces the value when it is present, so a
                // duplicate key never throws here.
                lock (_dictionary)
                    _dictionary[key] = value;
            }
        }

        public int Count
        {
            get
            {
                lock (_dictionary)
                    return _dictionary.Count;
            }
        }

        public bool IsReadOnly => false;

        public ICollection<TKey> Keys
        {
            get
            {
                // The returned List is detached from the dictionary: later changes to the
                // dictionary do not show in it, and editing the list does not touch the
                // dictionary.
                lock (_dictionary)
                    return _dictionary.Keys.ToList();
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                lock (_dictionary)
                    return _dictionary.Values.ToList();
            }
        }

        public virtual void Add(TKey key, TValue value)
        {
            lock (_dictionary)
                _dictionary.Add(key, value);
        }

        /// <summary>Adds the pair unless the key is present; false when it was.</summary>
        public bool TryAdd(TKey key, TValue value)
        {
            // The test and the add share one lock, so two threads adding the same key cannot both
            // succeed; the second one gets false.
            lock (_dictionary)
            {
                if (_dictionary.ContainsKey(key))
                    return false;

                _dictionary.Add(key, value);
                return true;
            }
        }

        public virtual bool Remove(TKey key)
        {
            lock (_dictionary)
                return _dictionary.Remove(key);
        }

        public bool TryRemove(TKey key, out TValue value)
        {
            lock (_dictionary)
            {
                // When the key is absent, TryGetValue leaves value at default(TValue), and the
                // method returns false with that value.
                if (!_dictionary.TryGetValue(key, out value))
                    return false;

                _dictionary.Remove(key);
                return true;
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_dictionary)
                return _dictionary.TryGetValue(key, out value);
        }

        public bool ContainsKey(TKey key)
        {
            lock (_dictionary)
                return _dictionary.ContainsKey(key);
        }

        /// <summary>The value of key; when absent, valueFactory makes one, which is stored and returned.</summary>
        public TValue GetOrAdd(TKey key, [InstantHandle] Func<TKey, TValue> valueFactory)
        {
            // The factory runs while the lock is held. It therefore runs at most once per missing
            // key, but every other call on this dictionary waits for it. If the factory throws,
            // nothing is stored and the lock is released. The lock is reentrant, so a factory that
            // adds the same key on the same thread makes the Add below throw ArgumentException.
            lock (_dictionary)
            {
                if (!_dictionary.TryGetValue(key, out var value))
                {
                    value = valueFactory(key);
                    _dictionary.Add(key, value);
                }

                return value;
            }
        }

        public virtual void Clear()
        {
            lock (_dictionary)
                _dictionary.Clear();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            List<KeyValuePair<TKey, TValue>> pairs;
            // The lock is released before the enumerator is returned, so a slow foreach by the
            // caller never blocks writers.
            lock (_dictionary)
                pairs = _dictionary.ToList();
            return pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        // The pair members go through Add/Remove, so subclasses that override those see them too.
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        /// <summary>
        /// True only when the key exists and its stored value equals item.Value by
        /// EqualityComparer&lt;TValue&gt;.Default. For example, a stored 5 against an item value of
        /// 6 gives false.
        /// </summary>
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) =>
            TryGetValue(item.Key, out var value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) =>
            ((ICollection<KeyValuePair<TKey, TValue>>)this).Contains(item) && Remove(item.Key);

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // The inner Dictionary throws when array is null, when arrayIndex is negative, or when
            // the space from arrayIndex on is smaller than Count.
            lock (_dictionary)
                ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);
        }
    }
}
