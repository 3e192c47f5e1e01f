/*
 * Binds tuple lists of a given element type to the shared tuple list replacer. Each class supplies
 * the conversion of a rebuilt PelvazoTuple back to the list's element type.
 */
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using System.Collections.Generic;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    internal class PelvazoTupleInterfaceListReplacer : PelvazoTupleListReplacerBase<IPelvazoTuple>
    {
        public PelvazoTupleInterfaceListReplacer(IList<IPelvazoTuple> tupleList)
            : base(tupleList)
        {
        }

        /// <summary>
        /// A PelvazoTuple already is an IPelvazoTuple, so the rebuilt tuple is returned unchanged
        /// as the interface type.
        /// </summary>
        protected override IPelvazoTuple ConvertTuple(PelvazoTuple tuple)
        {
            return tuple;
        }
    }

    /// <summary>
    /// Tuple list replacer for lists of concrete PelvazoTuple. A rebuilt tuple is returned
    /// unchanged.
    /// </summary>
    internal class PelvazoTupleListReplacer : PelvazoTupleListReplacerBase<PelvazoTuple>
    {
        public PelvazoTupleListReplacer(IList<PelvazoTuple> tupleList)
            : base(tupleList)
        {
        }

        protected override PelvazoTuple ConvertTuple(PelvazoTuple tuple)
        {
            return tuple;
        }
    }
}
