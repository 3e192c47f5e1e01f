/*
 * Base for slice groups whose available choices are a fixed list of tuples supplied at
 * construction. That list backs the AvailableSlices view and feeds the schema-object and
 * query-part reference generation used in schema remapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.SchemaRemapping;
using GarmeFen.Resources.Serialization;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Slicers
{
    [Serializable]
    public abstract class TupleListSliceGroup : SliceGroup
    {
        private readonly List<PelvazoTuple> _availableSlices = new List<PelvazoTuple>();
        /// <summary>
        /// Each read returns a new copy, so callers cannot change the stored list, but every read
        /// allocates.
        /// </summary>
        public override IReadOnlyList<PelvazoTuple> AvailableSlices => _availableSlices.ToList();

        protected TupleListSliceGroup(ICubeDefinition cubeDef, IEnumerable<string> dimensionality, IEnumerable<PelvazoTuple> slices)
            : base(cubeDef, dimensionality)
        {
            _availableSlices.Init(slices);
        }

        /// <summary>
        /// Leaves the tuple list empty.
        /// </summary>
        protected TupleListSliceGroup()
        {
        }

        /// <summary>
        /// Both remapping views are regenerated from the stored tuples on each access.
        /// </summary>
        protected override IEnumerable<IRemappableSchemaObject> AvailableSlicesSchemaObjects =>
            RemappableSchemaObjectGenerator.GetSchemaObjects(_availableSlices, SchemaObjectUsages.CubeModel);

        protected override IEnumerable<IRemappableReference> AvailableSlicesQueryPartIdentifiers =>
            QueryPartReferenceGenerator.GetQueryPartReferences(_availableSlices);

    }
}
