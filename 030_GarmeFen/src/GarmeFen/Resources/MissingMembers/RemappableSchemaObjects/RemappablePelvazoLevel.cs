/*
 * Wraps a cube level object for schema remapping. It hands the replacer and the usage to the base,
 * dispatches visitors to their Level case and resolves replacements among the cube definition's
 * levels.
 */
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    /// <summary>
    /// HierarchyUniqueName is read through from the wrapped level on each access.
    /// </summary>
    internal class RemappablePelvazoLevel : RemappableUniqueNameCubeObject<IPelvazoLevel>, IRemappableHierarchyObject
    {
        public RemappablePelvazoLevel(IPelvazoLevel uniqueNameCubeObject, IElementReplacer<IPelvazoLevel> replacer,
            SchemaObjectUsages usage)
            : base(uniqueNameCubeObject, replacer, usage)
        {
        }

        /// <inheritdoc />
        public override T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            return visitor.Level(this);
        }

        /// <inheritdoc />
        protected override IPelvazoLevel GetReplacementFromCubeDef(ICubeDefinition cubeDef, string replacementUniqueName)
        {
            // The replacement unique name is resolved among the cube definition's levels.
            return cubeDef.GetLevel(replacementUniqueName);
        }

        /// <inheritdoc />
        public string HierarchyUniqueName => UniqueNameCubeObject.HierarchyUniqueName;
    }
}
