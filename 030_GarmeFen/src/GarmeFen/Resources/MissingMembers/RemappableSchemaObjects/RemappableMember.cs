/*
 * Wraps a Member query part for schema remapping, directing visitors to their Member case and
 * resolving a replacement through the cube definition's members.
 */
using System;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableMember : RemappableUniqueNameQueryPart, IRemappableHierarchyObject
    {
        public RemappableMember(Member queryPart)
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
            return visitor.Member(this);
        }

        /// <inheritdoc />
        protected override IUniqueNameCubeObject GetReplacement(ICubeDefinition cubeDefinition, string uniqueName)
        {
            // The unique name is looked up among the cube's members.
            return cubeDefinition.GetMember(uniqueName);
        }
    }
}
