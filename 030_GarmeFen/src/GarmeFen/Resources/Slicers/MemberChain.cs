/*
 * An ordered path of cube members, used as one selection in a tree slicer. Two chains are equal
 * when CollectionEqualityHelper judges their member collections equal. The hash XORs the members'
 * hashes, so it ignores order, and a repeated member cancels out: [A, A] hashes to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace GarmeFen.Resources.Slicers
{
    [Serializable]
    public class MemberChain
    {
        [XmlIgnore]
        public ICollection<IPelvazoMember> Members { get; private set; }

        public SerializableUnknownTypeList<IPelvazoMember> SerializableMembers
        {
            [ForXmlSerializationOnly]
            get
            {
                // The getter wraps the live list; the setter fills the existing list through Init
                // rather than replacing it.
                return new SerializableUnknownTypeList<IPelvazoMember>(Members);
            }
            [ForXmlSerializationOnly]
            set
            {
                Members.Init(value);
            }
        }

        public MemberChain()
        {
            Members = new List<IPelvazoMember>();
        }

        public MemberChain(params IPelvazoMember[] members)
            : this(members.AsEnumerable())
        { }

        public MemberChain(IEnumerable<IPelvazoMember> members)
        {
            Members = new List<IPelvazoMember>(members);
        }

        public MemberChain Clone()
        {
            // Copies the list, so adding to or removing from the clone leaves this chain
            // unchanged; the member objects themselves are shared.
            return new MemberChain
                {
                    Members = new List<IPelvazoMember>(Members)
                };
        }

        public override bool Equals(object obj)
        {
            var chain = obj as MemberChain;
            if (chain == null) return false;
            return CollectionEqualityHelper.AreEqual(Members, chain.Members);
        }

        public override int GetHashCode()
        {
            return Members.Aggregate(0, (int current, IPelvazoMember member) => current ^ member.GetHashCode());
        }

        public override string ToString()
        {
            // Joins the members' unique names, for example "X => Y".
            return Members.Select(m => m.UniqueName).Join(" => ");
        }
    }
}
