/*
 * Rewrites dictionary keys of type NodeAddress when a member of the address's tuple is replaced or
 * removed. A key matches when its tuple contains the member. The new key wraps a copied tuple with
 * that member swapped and carries over the IsAggregate flag, so aggregate and non-aggregate
 * addresses stay distinct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public class NodeAddressKeyDictionaryReplacer<TValue> : DictionaryKeyRemapper<NodeAddress, TValue, IPelvazoMember>
    {
        public NodeAddressKeyDictionaryReplacer(IDictionary<NodeAddress, TValue> dictionary, Func<TValue, TValue, TValue> mergeValues) : base(dictionary, mergeValues)
        {
        }

        protected override bool KeyMatchesElement(NodeAddress key, IPelvazoMember element)
        {
            return key.Tuple.Members.Contains(element);
        }

        protected override NodeAddress UpdateKey(NodeAddress key, IPelvazoMember oldElement, IPelvazoMember newElement)
        {
            return new NodeAddress(key.Tuple.CreateTupleWithReplacedMembers(oldElement, newElement), key.IsAggregate);
        }
    }
}
