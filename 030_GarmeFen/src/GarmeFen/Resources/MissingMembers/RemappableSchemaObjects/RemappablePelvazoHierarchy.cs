/*
 * Wraps a cube hierarchy object, not a query part, for schema remapping. A replacer and a usage
 * are passed to the base, a visitor is sent to its Hierarchy case, and a replacement is looked up
 * among the cube definition's hierarchies.
 */
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappablePelvazoHierarchy : RemappableUniqueNameCubeObject<IPelvazoHierarchy>, IRemappableHierarchy
    {
        public RemappablePelvazoHierarchy(IPelvazoHierarchy uniqueNameCubeObject,
            IElementReplacer<IPelvazoHierarchy> replacer,
            SchemaObjectUsages usage)
            : base(uniqueNameCubeObject, replacer, usage)
        {
        }

        /// <inheritdoc />
        public override T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            return visitor.Hierarchy(this);
        }

        /// <inheritdoc />
        protected override IPelvazoHierarchy GetReplacementFromCubeDef(ICubeDefinition cubeDef, string replacementUniqueName)
        {
            // Resolves the new unique name to a hierarchy of the cube definition.
            return cubeDef.GetHierarchy(replacementUniqueName);
        }

        /// <inheritdoc />
        public string DimensionUniqueName => UniqueNameCubeObject.DimensionUniqueName;
    }
}
