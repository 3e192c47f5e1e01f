/*
 * Rewrites dictionary keys of type CellAddress when one member inside an address is replaced or
 * removed. A key matches when its member list contains the member, and its new key is a fresh
 * address built from that list with every equal member swapped in place, e.g. [A,B] with A→C gives
 * [C,B].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public class CellAddressKeyDictionaryReplacer<TValue> : DictionaryKeyRemapper<CellAddress, TValue, IPelvazoMember>
    {
        public CellAddressKeyDictionaryReplacer(IDictionary<CellAddress, TValue> dictionary, Func<TValue, TValue, TValue> mergeValues) : base(dictionary, mergeValues)
        {
        }

        protected override bool KeyMatchesElement(CellAddress key, IPelvazoMember element)
        {
            return key.Members.Contains(element);
        }

        protected override CellAddress UpdateKey(CellAddress key, IPelvazoMember oldElement, IPelvazoMember newElement)
        {
            return new CellAddress(key.Members.ReplaceMember(oldElement, newElement));
        }
    }
}
