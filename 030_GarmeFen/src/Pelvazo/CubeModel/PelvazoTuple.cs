/*
 * Tuple of members kept in a serializable list that is exposed read-only. The constructors take
 * members or other tuples, and the members of tuples are flattened in order. Equality and subset
 * tests compare member collections through CollectionEqualityHelper, and the hash combines each
 * member's hash with ^ and is cached after the first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Query.CubeModel;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace Pelvazo.CubeModel
{
    [Serializable]
    public class PelvazoTuple : IPelvazoTuple
    {
        /// <summary>
        /// For serialization
        /// </summary>
        [ForXmlSerializationOnly]
        public PelvazoTuple()
        {
        }

        /// <summary>
        /// NonSerialized, so a deserialized tuple starts without a cached hash and computes it on
        /// first use.
        /// </summary>
        [NonSerialized]
        private TupleHash _tupleHash;

        /// <summary>
        /// The guy we serialize
        /// </summary>
        public SerializableUnknownTypeList<IPelvazoMember> SerializableMembers { get; set; } = new SerializableUnknownTypeList<IPelvazoMember>();

        /// <summary>
        /// The guy we present
        /// </summary>
        public IReadOnlyList<IPelvazoMember> Members => SerializableMembers;
        
        /// <summary>
        /// AsEnumerable turns the array into a sequence, so the IEnumerable&lt;IPelvazoMember&gt;
        /// constructor is chosen.
        /// </summary>
        public PelvazoTuple(params IPelvazoMember[] members) :
            this(members.AsEnumerable())
        {
        }

        public PelvazoTuple(IEnumerable<IPelvazoMember> members) : this()
        {
            SerializableMembers.AddRange(members);
        }

        public PelvazoTuple(IEnumerable<IPelvazoTuple> tuples) :
            this(tuples.SelectMany(t => t.Members))
        {
        }

        /// <summary>
        /// The cast selects the IEnumerable&lt;IPelvazoTuple&gt; constructor; without it the call
        /// would bind to this same constructor.
        /// </summary>
        public PelvazoTuple(params IPelvazoTuple[] tuples) :
            this((IEnumerable<IPelvazoTuple>)tuples)
        {
        }

        public override int GetHashCode()
        {
            return TupleHash.GetHashCode();
        }

        public TupleHash TupleHash => _tupleHash ?? (_tupleHash = Members.Aggregate(TupleHash.Identity, (current, member) => current ^ member.Hash));

        public bool IsSubsetOf(IPelvazoTuple tuple)
        {
            // A null tuple never contains this one, so the result is false.
            return tuple != null && CollectionEqualityHelper.IsSubsetOf(Members, tuple.Members);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PelvazoTuple;
            return other != null && CollectionEqualityHelper.AreEqual(other.Members, Members);
        }

        public static bool AreEqual(PelvazoTuple pelvazoTupleA, IPelvazoTuple pelvazoTupleB)
        {
            // False when pelvazoTupleA is null, since the null-conditional yields null, and false
            // when pelvazoTupleB is not a PelvazoTuple.
            return pelvazoTupleA?.Equals(pelvazoTupleB) == true;
        }

        public IEnumerable<string> Dimensionality => Members.Select(m => m.Hierarchy);

        public void ReplaceMember(IPelvazoMember oldMember, IPelvazoMember newMember)
        {
            SerializableMembers.Replace(oldMember, newMember);
        }

        public override string ToString() =>"PelvazoTuple: " +Members.Select(m => m.UniqueName).Join(", ");

        public PelvazoTuple Clone()
        {
            return new PelvazoTuple(Members.Select(m => m.Clone()));
        }
    }
}
