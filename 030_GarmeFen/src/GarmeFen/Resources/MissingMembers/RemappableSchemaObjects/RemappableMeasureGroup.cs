/*
 * Adapts a MeasureGroup query part to the remapping interface. Only a measure group rename changes
 * anything: when the old name matches, it rewrites the name on the wrapped part in place. Every
 * other remap or remove request is declined by returning false, and the object reports its usage
 * as cube metadata only.
 */
using Pelvazo.Attributes;
using System;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableMeasureGroup : IRemappableMeasureGroup
    {
        /// <summary>
        /// The wrapped part itself; RemapMeasureGroup writes to it, so the rename is seen by
        /// anything else holding the same MeasureGroup.
        /// </summary>
        private readonly MeasureGroup _measureGroup;

        /// <inheritdoc />
        public string MeasureGroupName => _measureGroup.MeasureGroupName;

        /// <inheritdoc />
        public string Caption => _measureGroup.Caption;

        /// <inheritdoc />
        public string Description => _measureGroup.Description?.Value;

        /// <inheritdoc />
        public SchemaObjectUsages Usage => SchemaObjectUsages.CubeMetadataOnly;

        public RemappableMeasureGroup([NotNull] MeasureGroup measureGroup)
        {
            if (measureGroup == null)
            {
                throw new ArgumentNullException(nameof(measureGroup));
            }

            _measureGroup = measureGroup;
        }

        /// <inheritdoc />
        public T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            return visitor.MeasureGroup(this);
        }

        /// <inheritdoc />
        public bool RemapMeasureGroup(string oldMeasureGroupName, string newMeasureGroupName, ICubeDefinition cubeDef)
        {
            // Names are compared with ordinal, case-sensitive string equality; for example,
            // "Sales" against "sales" does not match, and nothing is changed.
            if (MeasureGroupName != oldMeasureGroupName)
            {
                return false;
            }

            _measureGroup.MeasureGroupName = newMeasureGroupName;
            return true;
        }

        /// <inheritdoc />
        public bool RemapMemberProperty(string oldLevelUniqueName, string oldPropertyName, string newLevelUniqueName,
            string newPropertyName, ICubeDefinition cubeDef)
        {
            // This object answers every request other than a measure group rename with false,
            // meaning nothing was changed.
            return false;
        }

        /// <inheritdoc />
        public bool RemapUniqueName(string oldUniqueName, string newUniqueName, string newHierarchy,
            ICubeDefinition cubeDef)
        {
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
