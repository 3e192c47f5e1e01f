/*
 * Wraps a Level query part for schema remapping: visitors get their Level case, and a unique name
 * is resolved to a replacement through the cube definition's levels.
 */
using System;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableLevel : RemappableUniqueNameQueryPart, IRemappableHierarchyObject
    {
        public RemappableLevel(Level queryPart)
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
            return visitor.Level(this);
        }

        /// <inheritdoc />
        protected override IUniqueNameCubeObject GetReplacement(ICubeDefinition cubeDefinition, string uniqueName)
        {
            // Looks the unique name up among the cube's levels and passes the result back
            // unchanged.
            return cubeDefinition.GetLevel(uniqueName);
        }
    }
}
