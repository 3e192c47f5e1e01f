/*
 * Adapts a cube member property to the remapping interface and applies changes through a replacer
 * rather than by editing the property itself. A rename that matches both the level and the
 * property name fetches the new property from the cube definition and swaps it in. A matching
 * removal asks the replacer to drop the property. Every other request returns false.
 */
using System;
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappablePelvazoMemberProperty : IRemappableMemberProperty
    {
        /// <summary>
        /// Never reassigned. Each replace or remove call passes this original object, so the
        /// wrapper's getters keep reading the old property after a swap.
        /// </summary>
        private readonly IPelvazoMemberProperty _pelvazoMemberProperty;
        private readonly IElementReplacer<IPelvazoMemberProperty> _replacer;

        /// <inheritdoc />
        public SchemaObjectUsages Usage { get; }

        /// <inheritdoc />
        public string LevelUniqueName => _pelvazoMemberProperty.LevelUniqueName;

        /// <inheritdoc />
        public string PropertyName => _pelvazoMemberProperty.PropertyName;

        /// <inheritdoc />
        public string Caption => _pelvazoMemberProperty.Caption;

        /// <inheritdoc />
        public string Description => _pelvazoMemberProperty.Description;

        public RemappablePelvazoMemberProperty(IPelvazoMemberProperty pelvazoMemberProperty,
            IElementReplacer<IPelvazoMemberProperty> replacer, SchemaObjectUsages usage)
        {
            if (pelvazoMemberProperty == null)
            {
                throw new ArgumentNullException(nameof(pelvazoMemberProperty));
            }
            if (replacer == null)
            {
                throw new ArgumentNullException(nameof(replacer));
            }
            // A usage of None is rejected, so every instance reports some usage.
            if (usage == SchemaObjectUsages.None)
            {
                throw new ArgumentException("Must specify a usage", nameof(usage));
            }

            _pelvazoMemberProperty = pelvazoMemberProperty;
            _replacer = replacer;
            Usage = usage;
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
            // A match needs both names to be equal under ordinal comparison; otherwise nothing is
            // looked up.
            if (oldLevelUniqueName != LevelUniqueName || oldPropertyName != PropertyName)
            {
                return false;
            }

            var replacement = cubeDef.GetMemberProperty(newLevelUniqueName, newPropertyName);
            // When the cube has no property for the new level and name, the request fails with
            // false and the replacer is not called.
            if (replacement == null)
            {
                return false;
            }

            _replacer.Replace(_pelvazoMemberProperty, replacement);
            return true;
        }

        /// <inheritdoc />
        public bool RemapUniqueName(string oldUniqueName, string newUniqueName, string newHierarchy,
            ICubeDefinition cubeDef)
        {
            // Unique-name remaps and measure group changes are declined here with false.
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
            // Removal uses the same two-name match rule but needs no cube lookup.
            if (levelUniqueName != LevelUniqueName || propertyName != PropertyName)
            {
                return false;
            }

            _replacer.Remove(_pelvazoMemberProperty);
            return true;
        }

        /// <inheritdoc />
        public bool RemoveUniqueName(string uniqueName)
        {
            return false;
        }
    }
}
