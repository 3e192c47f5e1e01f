/*
 * Builds copies of tuples and member chains with one member swapped, by constructing new objects
 * instead of changing the source. ReplaceMember does the shared work: it maps each member through
 * Equals against the old member, so every occurrence is replaced while order and count are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using GarmeFen.Resources.Slicers;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public static class ElementReplacerHelper
    {
        public static PelvazoTuple CreateTupleWithReplacedMembers(this IPelvazoTuple tuple, IPelvazoMember oldMember, IPelvazoMember newMember)
        {
            return new PelvazoTuple(tuple.Members.ReplaceMember(oldMember, newMember));
        }

        public static MemberChain CreateMemberChainWithReplacedMembers(this MemberChain memberChain, IPelvazoMember oldMember, IPelvazoMember newMember)
        {
            return new MemberChain(memberChain.Members.ReplaceMember(oldMember, newMember));
        }

        public static IEnumerable<IPelvazoMember> ReplaceMember(this IEnumerable<IPelvazoMember> list, IPelvazoMember oldMember, IPelvazoMember newMember)
        {
            // Example: [A,B,A] with A→C yields [C,B,C]. A list with no A comes back with the same
            // members.
            return list.Select(member => member.Equals(oldMember) ? newMember : member);
        }
    }
}
