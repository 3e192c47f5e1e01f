/*
 * Wraps a Hierarchy query part for schema remapping, routing visitors to their Hierarchy case and
 * resolving replacements through the cube definition's hierarchies.
 */
using Pelvazo.Attributes;
using System;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableHierarchy : RemappableUniqueNameQueryPart, IRemappableHierarchy
    {
        public RemappableHierarchy([NotNull] Hierarchy queryPart)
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
            return visitor.Hierarchy(this);
        }

        /// <inheritdoc />
        protected override IUniqueNameCubeObject GetReplacement(ICubeDefinition cubeDefinition, string uniqueName)
        {
            // Returns whatever hierarchy the cube definition holds under the given unique name.
            return cubeDefinition.GetHierarchy(uniqueName);
        }

        /// <inheritdoc />
        public string DimensionUniqueName => null;
    }
}
