/*
 * Wraps a NamedSet query part for schema remapping; visitors get their NamedSet case, and a
 * replacement for a unique name is found among the cube definition's named sets.
 */
using System;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableNamedSet : RemappableUniqueNameQueryPart, IRemappableHierarchyObject
    {
        public RemappableNamedSet(NamedSet queryPart)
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
            return visitor.NamedSet(this);
        }

        /// <inheritdoc />
        protected override IUniqueNameCubeObject GetReplacement(ICubeDefinition cubeDefinition, string uniqueName)
        {
            // The unique name is looked up among the cube's named sets rather than its members or
            // hierarchies.
            return cubeDefinition.GetNamedSet(uniqueName);
        }
    }
}
