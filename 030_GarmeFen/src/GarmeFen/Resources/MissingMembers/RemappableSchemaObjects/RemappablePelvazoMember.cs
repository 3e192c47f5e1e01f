/*
 * Wraps a cube member for schema remapping. Measures and ordinary members share this class and are
 * told apart at visit time by their hierarchy.
 */
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappablePelvazoMember : RemappableUniqueNameCubeObject<IPelvazoMember>, IRemappableHierarchyObject
    {
        public RemappablePelvazoMember(IPelvazoMember uniqueNameCubeObject, IElementReplacer<IPelvazoMember> replacer,
            SchemaObjectUsages usage)
            : base(uniqueNameCubeObject, replacer, usage)
        {
        }

        /// <inheritdoc />
        public override T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            // The test is an exact, case-sensitive string match: a member whose hierarchy is
            // "[Measures]" goes to visitor.Measure, while one under "[Product].[Category]", or
            // under "[measures]", goes to visitor.Member.
            return HierarchyUniqueName == "[Measures]"
                ? visitor.Measure(this)
                : visitor.Member(this);
        }

        /// <inheritdoc />
        protected override IPelvazoMember GetReplacementFromCubeDef(ICubeDefinition cubeDef, string replacementUniqueName)
        {
            // The member found under the new name is passed through Safe to GetDuplicateMember,
            // together with the old member's unique name.
            return cubeDef.GetMember(replacementUniqueName)
                .Safe(m => AbstractPelvazoCellSetFactory.GetDuplicateMember(m, UniqueNameCubeObject.UniqueName));
        }

        /// <inheritdoc />
        public string HierarchyUniqueName => UniqueNameCubeObject.Hierarchy;
    }
}
