/*
 * Rewrites the keys of a dictionary held by reference when an element they refer to is replaced or
 * removed. The abstract remapper does the dictionary work and asks subclasses only whether a key
 * refers to an element and how to build its updated key. The plain replacer treats each key as the
 * element itself, and the level variant adapts it to elements typed by the level interface. When
 * an updated key lands on a key already present, the caller's merge function combines the two
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public abstract class DictionaryKeyRemapper<TKey,TValue,TElement> : IElementReplacer<TElement>
    {
        protected DictionaryKeyRemapper(IDictionary<TKey, TValue> dictionary, Func<TValue,TValue,TValue> mergeValues)
        {
            if (dictionary == null)
                throw new ArgumentNullException(nameof(dictionary));
            if (mergeValues == null)
                throw new ArgumentNullException(nameof(mergeValues));

            this._dictionary = dictionary;
            this._mergeValues = mergeValues;
        }

        private readonly IDictionary<TKey, TValue> _dictionary;
        private readonly Func<TValue, TValue, TValue> _mergeValues;

        public void Replace(TElement oldElement, TElement newElement)
        {
            // Matching entries get their keys updated and are written back one by one. If the
            // updated key already holds a value, mergeValues receives the existing value first and
            // the moved value second. For example, key [A,B] with A→C becomes [C,B]; if [C,B]
            // already maps to 5 and the moved value is 3, it ends up holding mergeValues(5, 3).
            foreach (var kv in _dictionary
                .Extract(kv => KeyMatchesElement(kv.Key, oldElement))
                .TransformKeys(k => UpdateKey(k, oldElement, newElement)))
                _dictionary[kv.Key] = _dictionary.TryGetValue(kv.Key, out var existingValue)
                    ? _mergeValues(existingValue, kv.Value)
                    : kv.Value;

        }

        protected abstract bool KeyMatchesElement(TKey key, TElement element);
        protected abstract TKey UpdateKey(TKey key, TElement oldElement, TElement newElement);

        public void Remove(TElement element)
        {
            // Matching keys are copied into a list before removing, so the dictionary is not
            // changed while its Keys view is being enumerated.
            this._dictionary.Keys.Where(k => KeyMatchesElement(k, element)).ToList().ForEach(key => this._dictionary.Remove(key));
        }
    }
    /// <summary>
    /// Here the key and the element are the same thing, so a key matches only when it is equal to
    /// the element.
    /// </summary>
    public class DictionaryKeyReplacer<TKey, TValue> : DictionaryKeyRemapper<TKey, TValue, TKey>
    {
        public DictionaryKeyReplacer(IDictionary<TKey, TValue> dictionary, Func<TValue, TValue, TValue> mergeValues) : base(dictionary, mergeValues)
        {
        }

        protected override bool KeyMatchesElement(TKey key, TKey element)
        {
            return Equals(key, element);
        }

        protected override TKey UpdateKey(TKey key, TKey oldElement, TKey newElement)
        {
            // Replacing key X with Y always yields Y. If Y is already a key, the merge in Replace
            // combines the two values.
            return newElement;
        }
    }
    /// <summary>
    /// The casts throw when a level is not a PelvazoLevel.
    /// </summary>
    public class PelvazoLevelDictionaryKeyReplacer<TValue> : DictionaryKeyReplacer<PelvazoLevel, TValue>, IElementReplacer<IPelvazoLevel>
    {
        public PelvazoLevelDictionaryKeyReplacer(IDictionary<PelvazoLevel, TValue> dictionary, Func<TValue, TValue, TValue> mergeValues) : base(dictionary, mergeValues)
        {
        }

        /// <summary>
        /// These interface members let the replacer serve where elements are typed as
        /// IPelvazoLevel, forwarding to the base methods.
        /// </summary>
        public void Replace(IPelvazoLevel oldElement, IPelvazoLevel newElement)
        {
            base.Replace((PelvazoLevel)oldElement, (PelvazoLevel)newElement);
        }

        public void Remove(IPelvazoLevel element)
        {
            base.Remove((PelvazoLevel)element);
        }
    }
}
