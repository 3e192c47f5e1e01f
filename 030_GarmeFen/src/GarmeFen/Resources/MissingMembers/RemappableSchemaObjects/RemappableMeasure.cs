/*
 * Wraps a Measure query part for schema remapping, sending visitors to their Measure case and
 * resolving a replacement through the cube definition's measures.
 */
using System;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableMeasure : RemappableUniqueNameQueryPart
    {
        public RemappableMeasure(Measure queryPart)
            : base(queryPart)
        {
            if (queryPart == null)
            {
                throw new ArgumentNullException(nameof(queryPart));
            }
        }

        /// <inheritdoc />
        public override T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            return visitor.Measure(this);
        }

        /// <inheritdoc />
        protected override IUniqueNameCubeObject GetReplacement(ICubeDefinition cubeDefinition, string uniqueName)
        {
            // Resolves the unique name only among the cube's measures.
            return cubeDefinition.GetMeasure(uniqueName);
        }
    }
}
