/*
 * Tuple as a list of concrete PelvazoMember objects; the enumerable constructor copies the members
 * into a new list, and Clone builds a tuple from a clone of each member.
 */
namespace Pelvazo.CubeModel {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable]
    public class PelvazoTuple {
        public List<PelvazoMember> Members { get; }

        /// <summary>
        /// For xml deserialization
        /// </summary>
        public PelvazoTuple() {
            Members = new List<PelvazoMember>();
        }

        public PelvazoTuple(IEnumerable<PelvazoMember> members) {
            Members = members.ToList();
        }

        public PelvazoTuple Clone() {
            return new PelvazoTuple(Members.Select(m => m.Clone()));
        }
    }
}
