/*
 * Applies replacement and removal directly to the List passed in, so changes show up in the
 * caller's list. Remove drops every entry equal to the element, using static Equals, not just the
 * first one.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public class CollectionElementReplacer<T> : IElementReplacer<T>
    {

        private readonly List<T> _collection;

        public CollectionElementReplacer(List<T> collection)
        {
            this._collection = collection ?? throw new ArgumentNullException(nameof(collection));
        }

        public void Replace(T oldElement, T newElement)
        {
            this._collection.Replace(oldElement, newElement);
        }

        public void Remove(T element)
        {
            this._collection.RemoveAll(e => Equals(e, element));
        }
    }
}
