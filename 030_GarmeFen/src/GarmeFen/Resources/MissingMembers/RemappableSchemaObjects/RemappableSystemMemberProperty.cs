/*
 * Adapts a member property that is identified by its level to the remapping interfaces, so that
 * renaming or deleting the level carries over to the property. Its unique name is the level's
 * unique name. When RemapUniqueName matches that name, it clones the property with the new level
 * name and hands the old and new instances to the replacer. When RemoveUniqueName matches, it asks
 * the replacer to drop the property. Visitors treat it as a level, and measure-group and
 * member-property remapping or removal always report false.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    /// <summary>
    /// Used for remapping <see cref="IPelvazoMemberProperty"/>. This remapping is done via <see cref="Level"/>
    /// remapping because the <c>Name</c> and <c>Measure</c> system member properties are not part of
    /// the schema <see cref="MemberProperty"/>, only the <see cref="PelvazoMemberProperty"/> with type name/measure
    /// is part of the query <see cref="Member.MemberProperties"/>.
    /// </summary>
    internal class RemappableSystemMemberProperty : IRemappableHierarchyObject, IRemappableUniqueNameObject, IRemappableSchemaObject
    {
        /// <summary>
        /// The property from the query. It is never modified here, only cloned or passed to the
        /// replacer.
        /// </summary>
        private readonly IPelvazoMemberProperty _pelvazoMemberProperty;
        /// <summary>
        /// Receives every replace and remove request this object makes.
        /// </summary>
        private readonly IElementReplacer<IPelvazoMemberProperty> _replacer;

        public SchemaObjectUsages Usage { get; }

        public string LevelUniqueName
        {
            get { return _pelvazoMemberProperty.LevelUniqueName; }
        }

        public string Caption
        {
            // No caption or description is available, so both return null.
            get { return null; }
        }

        public string Description
        {
            get { return null; }
        }

        public string UniqueName
        {
            get { return LevelUniqueName; }
        }
        /// <summary>
        /// Always null, so callers get no hierarchy for this object.
        /// </summary>
        public string HierarchyUniqueName
        {
            get { return null; }
        }

        public RemappableSystemMemberProperty([NotNull]IPelvazoMemberProperty pelvazoMemberProperty, [NotNull]IElementReplacer<IPelvazoMemberProperty> replacer, SchemaObjectUsages usage)
        {
            if (pelvazoMemberProperty == null)
            {
                throw new ArgumentNullException(nameof(pelvazoMemberProperty));
            }
            if (replacer == null)
            {
                throw new ArgumentNullException(nameof(replacer));
            }
            // The default enum value counts as no usage given, so a zero value is rejected.
            if (usage == default(SchemaObjectUsages))
            {
                throw new ArgumentException("Must specify a usage", nameof(usage));
            }

            _pelvazoMemberProperty = pelvazoMemberProperty;
            _replacer = replacer;
            Usage = usage;
        }

        public T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            // The cast selects the visitor's Level overload, so this object is handled exactly
            // like a level.
            return visitor.Level((IRemappableHierarchyObject)this);
        }

        public bool RemapMeasureGroup(string oldMeasureGroupName, string newMeasureGroupName, ICubeDefinition cubeDef)
        {
            return false;
        }

        public bool RemapMemberProperty(string oldLevelUniqueName, string oldPropertyName, string newLevelUniqueName, string newPropertyName, ICubeDefinition cubeDef)
        {
            return false;
        }

        public bool RemapUniqueName(string oldUniqueName, string newUniqueName, string newHierarchy, ICubeDefinition cubeDef)
        {
            // String comparison with != is ordinal and case-sensitive, and a null old name matches
            // only when LevelUniqueName is also null.
            if (LevelUniqueName != oldUniqueName)
            {
                return false;
            }

            // The original is cloned, not changed, so the replacer gets both the old instance and
            // its replacement. The cast throws if the clone is not a PelvazoMemberProperty.
            IPelvazoMemberProperty replacement = _pelvazoMemberProperty.Clone();
            ((PelvazoMemberProperty)replacement).LevelUniqueName = newUniqueName;
            // newHierarchy and cubeDef are not used, so the new level name is taken as given,
            // without any lookup in the cube.
            _replacer.Replace(_pelvazoMemberProperty, replacement);
            return true;
        }

        public bool RemoveMeasureGroup(string measureGroupName)
        {
            return false;
        }

        public bool RemoveMemberProperty(string levelUniqueName, string propertyName)
        {
            return false;
        }

        public bool RemoveUniqueName(string uniqueName)
        {
            if (LevelUniqueName != uniqueName)
            {
                return false;
            }

            _replacer.Remove(_pelvazoMemberProperty);
            return true;
        }
    }
}
