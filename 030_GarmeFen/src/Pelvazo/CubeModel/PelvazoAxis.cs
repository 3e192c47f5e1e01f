/*
 * Holds one result axis as a list of tuples; Clone builds a new axis from a clone of each tuple.
 */
namespace Pelvazo.CubeModel {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Attributes;

    [Serializable]
    public class PelvazoAxis {
        [ForXmlSerializationOnly]
        public PelvazoAxis() {
        }

        public PelvazoAxis([Attributes.InstantHandle] IEnumerable<PelvazoTuple> tuples) {
            // Copies the sequence into a new list at once.
            Tuples = tuples.ToList();
        }

        public List<PelvazoTuple> Tuples { get; set; }

        public PelvazoAxis Clone() {
            return new PelvazoAxis(Tuples.Select(t => t.Clone()));
        }
    }
}
