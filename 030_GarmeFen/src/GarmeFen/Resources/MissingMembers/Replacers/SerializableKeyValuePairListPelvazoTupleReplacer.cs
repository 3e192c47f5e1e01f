/*
 * Updates a list of pairs keyed by tuples when a cube member is replaced or removed. Replace
 * passes the list a predicate and a factory, so each pair whose key tuple contains the old member
 * is replaced by a new pair with a rebuilt key. Remove deletes every pair whose key contains the
 * member.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public class SerializableKeyValuePairListPelvazoTupleReplacer<TValue> : IElementReplacer<IPelvazoMember>
    {
        private IList<SerializableKeyValuePair<PelvazoTuple, TValue>> _keyValuePairs;

        public SerializableKeyValuePairListPelvazoTupleReplacer(IList<SerializableKeyValuePair<PelvazoTuple, TValue>> keyValuePairs)
        {
            this._keyValuePairs = keyValuePairs;
        }

        public void Replace(IPelvazoMember oldElement, IPelvazoMember newElement)
        {
            _keyValuePairs.Replace((pair, index) => pair.Key.Members.Contains(oldElement), (pair, index) => CreateReplacedKeyValuePair(pair, oldElement, newElement));
        }

        public void Remove(IPelvazoMember element)
        {
            _keyValuePairs.RemoveAll(kv => kv.Key.Members.Contains(element));
        }

        /// <summary>
        /// Builds a fresh pair instead of editing the existing one. The value is carried over
        /// unchanged, and only the key tuple is rebuilt with the member swapped.
        /// </summary>
        private static SerializableKeyValuePair<PelvazoTuple, TValue> CreateReplacedKeyValuePair(SerializableKeyValuePair<PelvazoTuple, TValue> keyValuePair, IPelvazoMember oldElement, IPelvazoMember newElement)
        {
            return new SerializableKeyValuePair<PelvazoTuple, TValue>(ElementReplacerHelper.CreateTupleWithReplacedMembers(keyValuePair.Key, oldElement, newElement), keyValuePair.Value);
        }
    }
}
