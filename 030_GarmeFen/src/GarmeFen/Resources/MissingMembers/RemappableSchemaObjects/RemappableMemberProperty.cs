/*
 * Adapts a MemberProperty query part to the remapping interface. A member property rename rewrites
 * the level unique name and the property name on the wrapped part in place, then clears its
 * percolated dimensionality flag. No other remap or remove request changes anything; each returns
 * false, and the usage is always cube metadata only.
 */
using Pelvazo.Attributes;
using System;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableMemberProperty : IRemappableMemberProperty
    {
        /// <summary>
        /// Shared with any other holder of the same MemberProperty, so edits made by
        /// RemapMemberProperty are seen by them too.
        /// </summary>
        private readonly MemberProperty _memberProperty;

        /// <inheritdoc />
        public string LevelUniqueName => _memberProperty.LevelUniqueName;

        /// <inheritdoc />
        public string PropertyName => _memberProperty.PropertyName;

        /// <inheritdoc />
        public string Caption => _memberProperty.Caption;

        /// <inheritdoc />
        public string Description => _memberProperty.Description?.Value;

        /// <inheritdoc />
        public SchemaObjectUsages Usage => SchemaObjectUsages.CubeMetadataOnly;

        public RemappableMemberProperty([NotNull] MemberProperty memberProperty)
        {
            if (memberProperty == null)
            {
                throw new ArgumentNullException(nameof(memberProperty));
            }

            _memberProperty = memberProperty;
        }

        /// <inheritdoc />
        public T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            return visitor.MemberProperty(this);
        }

        /// <inheritdoc />
        public bool RemapMeasureGroup(string oldMeasureGroupName, string newMeasureGroupName, ICubeDefinition cubeDef)
        {
            return false;
        }

        /// <inheritdoc />
        public bool RemapMemberProperty(string oldLevelUniqueName, string oldPropertyName, string newLevelUniqueName,
            string newPropertyName, ICubeDefinition cubeDef)
        {
            // Both the level and the property name must match. For example, the same property name
            // under a different level leaves the part untouched and returns false.
            if (LevelUniqueName != oldLevelUniqueName || PropertyName != oldPropertyName)
            {
                return false;
            }

            // The new names are written directly onto the query part rather than being swapped in
            // through a replacer.
            _memberProperty.LevelUniqueName = newLevelUniqueName;
            _memberProperty.PropertyName = newPropertyName;

            // Resetting the dimensionality since we changed the level, which changes the dimension.
            _memberProperty.DimensionalityPercolated = false;

            return true;
        }

        /// <inheritdoc />
        public bool RemapUniqueName(string oldUniqueName, string newUniqueName, string newHierarchy,
            ICubeDefinition cubeDef)
        {
            // Only member property renames are handled here; unique-name remaps, measure group
            // changes and removals all return false.
            return false;
        }

        /// <inheritdoc />
        public bool RemoveMeasureGroup(string measureGroupName)
        {
            return false;
        }

        /// <inheritdoc />
        public bool RemoveMemberProperty(string levelUniqueName, string propertyName)
        {
            return false;
        }

        /// <inheritdoc />
        public bool RemoveUniqueName(string uniqueName)
        {
            return false;
        }
    }
}
