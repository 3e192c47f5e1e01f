/*
 * Stands for a tuple with no members: empty member and dimensionality lists, the identity hash,
 * and a single shared instance from a private constructor.
 */
using System;
using System.Collections.Generic;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.CubeModel
{
    public class EmptyPelvazoTuple : IPelvazoTuple
    {
        public IReadOnlyList<IPelvazoMember> Members => Array.Empty<IPelvazoMember>();

        public static readonly IPelvazoTuple Instance = new EmptyPelvazoTuple();

        private EmptyPelvazoTuple()
        { }

        public TupleHash TupleHash => TupleHash.Identity;

        public IEnumerable<string> Dimensionality => Array.Empty<string>();

        /// <summary>
        /// With no members there is nothing to contain, so the empty tuple counts as a subset of
        /// any tuple.
        /// </summary>
        public bool IsSubsetOf(IPelvazoTuple tuple) => true;
    }
}
