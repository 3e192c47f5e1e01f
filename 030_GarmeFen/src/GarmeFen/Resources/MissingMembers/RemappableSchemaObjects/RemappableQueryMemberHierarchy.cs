/*
 * Presents the hierarchy of a query-defined member as a remappable hierarchy whose unique name is
 * the member's hierarchy. Remapping it clones the member, rewrites the unique name and hierarchy
 * on the clone, and hands the old and new members to the replacer. Removing it asks the replacer
 * to drop the member. Caption, description and dimension are not available and read as null.
 */
using System;
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableQueryMemberHierarchy : IRemappableHierarchy
    {
        /// <summary>
        /// Kept unchanged by remaps: the replacer is given an edited clone, so this member object
        /// is not mutated.
        /// </summary>
        private readonly QueryMember _member;
        private readonly IElementReplacer<IPelvazoMember> _replacer;

        /// <inheritdoc />
        public SchemaObjectUsages Usage { get; }

        /// <inheritdoc />
        public string UniqueName => _member.Hierarchy;

        /// <inheritdoc />
        public string DimensionUniqueName => null;

        /// <inheritdoc />
        public string Caption => null;

        /// <inheritdoc />
        public string Description => null;

        public RemappableQueryMemberHierarchy(QueryMember member, IElementReplacer<IPelvazoMember> replacer,
            SchemaObjectUsages usage)
        {
            if (member == null)
            {
                throw new ArgumentNullException(nameof(member));
            }

            if (replacer == null)
            {
                throw new ArgumentNullException(nameof(replacer));
            }

            if (usage == SchemaObjectUsages.None)
            {
                throw new ArgumentException("Must specify a usage", nameof(usage));
            }

            _member = member;
            _replacer = replacer;
            Usage = usage;
        }

        /// <inheritdoc />
        public T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            return visitor.Hierarchy(this);
        }

        public bool RemapMeasureGroup(string oldMeasureGroupName, string newMeasureGroupName, ICubeDefinition cubeDef)
        {
            return false;
        }

        /// <inheritdoc />
        public bool RemapMemberProperty(string oldLevelUniqueName, string oldPropertyName, string newLevelUniqueName,
            string newPropertyName, ICubeDefinition cubeDef)
        {
            return false;
        }

        public bool RemapUniqueName(string oldUniqueName, string newUniqueName, string newHierarchy,
            ICubeDefinition cubeDef)
        {
            // Matches on the member's hierarchy, not on the member's own unique name.
            if (UniqueName != oldUniqueName)
            {
                return false;
            }

            var newMember = (QueryMember)_member.Clone();
            // string.Replace swaps every occurrence of the old hierarchy name. For example,
            // "[Date].[Year].[X]" with old "[Date].[Year]" and new "[Time].[Year]" becomes
            // "[Time].[Year].[X]".
            newMember.UniqueName = _member.UniqueName.Replace(oldUniqueName, newUniqueName);
            // The hierarchy is taken from newHierarchy, not from newUniqueName, so the caller
            // supplies the two separately.
            newMember.Hierarchy = newHierarchy;
            _replacer.Replace(_member, newMember);
            return true;
        }

        public bool RemoveMeasureGroup(string measureGroupName)
        {
            return false;
        }

        /// <inheritdoc />
        public bool RemoveMemberProperty(string levelUniqueName, string propertyName)
        {
            return false;
        }

        public bool RemoveUniqueName(string uniqueName)
        {
            // The wrapped member is dropped only when its hierarchy name equals the argument
            // exactly.
            if (uniqueName != UniqueName)
            {
                return false;
            }

            _replacer.Remove(_member);
            return true;
        }
    }
}
