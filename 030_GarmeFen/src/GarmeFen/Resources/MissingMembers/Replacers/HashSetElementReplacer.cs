/*
 * Replaces or removes elements in the HashSet passed in, changing it in place. Replace adds the
 * new element only if the old one was present, so replacing an absent element does nothing. If the
 * new element is already present, the set keeps a single copy.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public class HashSetElementReplacer<T> : IElementReplacer<T>
    {
        private readonly HashSet<T> _hashSet;

        public HashSetElementReplacer(HashSet<T> hashSet)
        {
            if (hashSet == null)
                throw new ArgumentNullException(nameof(hashSet));
            _hashSet = hashSet;
        }
        public void Replace(T oldElement, T newElement)
        {
            if (_hashSet.Remove(oldElement))
                _hashSet.Add(newElement);
        }

        public void Remove(T element)
        {
            _hashSet.Remove(element);
        }

    }
}
