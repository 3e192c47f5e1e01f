/*
 * Keeps a shared hash set of member chains in step when a cube member is replaced or removed. Both
 * operations first gather the chains that contain the member. Replace then removes those chains
 * and adds rebuilt copies that hold the new member, while Remove only deletes them.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.MissingMembers;
using GarmeFen.Resources.MissingMembers.Replacers;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public class MemberChainHashSetReplacer : IElementReplacer<IPelvazoMember>
    {
        private HashSet<MemberChain> _hashSet;

        public MemberChainHashSetReplacer(HashSet<MemberChain> hashSet)
        {
            this._hashSet = hashSet;
        }

        public void Replace(IPelvazoMember oldElement, IPelvazoMember newElement)
        {
            // The matches are copied into a list before the set is changed, so the removal and the
            // rebuild both read a fixed snapshot rather than the set being modified.
            var memberChains = MemberChainsContainingElement(oldElement);
            _hashSet.RemoveRange(memberChains);
            _hashSet.AddRange(memberChains.Select(memberChain => ElementReplacerHelper.CreateMemberChainWithReplacedMembers(memberChain, oldElement, newElement)));
        }

        public void Remove(IPelvazoMember element)
        {
            _hashSet.RemoveRange(MemberChainsContainingElement(element));
        }

        private IReadOnlyCollection<MemberChain> MemberChainsContainingElement(IPelvazoMember element)
        {
            return _hashSet.Where(memberChain => memberChain.Members.Contains(element)).ToList();
        }
    }
}
