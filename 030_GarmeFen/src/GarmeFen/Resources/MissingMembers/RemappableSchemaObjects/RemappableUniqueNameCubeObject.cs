/*
 * Generic base for remappable wrappers around a cube object with a unique name; the owner is
 * updated through an element replacer instead of by changing the object. RemapUniqueName compares
 * the object's unique name, with duplicate markers stripped, against the old name. On a match it
 * asks the subclass for a replacement from the cube definition and passes the old and new objects
 * to the replacer. RemoveUniqueName matches the same way and asks the replacer to remove the
 * object. Measure-group and member-property operations always return false.
 */
using System;
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    /// <summary>
    /// Base class for remapping schema objects.
    /// </summary>
    internal abstract class RemappableUniqueNameCubeObject<TObject> : IRemappableUniqueNameObject, IRemappableSchemaObject where TObject : class, IUniqueNameCubeObject
    {
        /// <summary>
        /// Readonly, so after a replace this wrapper still holds the old object and keeps matching
        /// against its name.
        /// </summary>
        private readonly TObject _uniqueNameCubeObject;
        private readonly IElementReplacer<TObject> _replacer;

        /// <summary>
        /// Each subclass chooses which visitor method handles it.
        /// </summary>
        public abstract T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor);

        /// <summary>
        /// Gets the replacement cube object, or <c>null</c> if not valid remapping is possible. The
        /// <paramref name="replacementUniqueName"/> is always valid in the current version of the cube.
        /// </summary>
        protected abstract TObject GetReplacementFromCubeDef(ICubeDefinition cubeDef, string replacementUniqueName);

        public SchemaObjectUsages Usage { get; }

        protected TObject UniqueNameCubeObject
        {
            get { return _uniqueNameCubeObject; }
        }

        /// <summary>
        /// A null object, a null replacer or a default usage throws, so every instance has all
        /// three.
        /// </summary>
        protected RemappableUniqueNameCubeObject(TObject uniqueNameCubeObject, IElementReplacer<TObject> replacer, SchemaObjectUsages usage)
        {
            if (uniqueNameCubeObject == null)
            {
                throw new ArgumentNullException(nameof(uniqueNameCubeObject));
            }
            if (replacer == null)
            {
                throw new ArgumentNullException(nameof(replacer));
            }
            if (usage == default(SchemaObjectUsages))
            {
                throw new ArgumentException("Must specify a usage", nameof(usage));
            }

            _uniqueNameCubeObject = uniqueNameCubeObject;
            _replacer = replacer;
            Usage = usage;
        }

        /// <summary>
        /// All name matching below uses this stripped value, so callers must pass names without the
        /// duplicate marker.
        /// </summary>
        public string UniqueName
        {
            get
            {
                // SSAS MDX can give DuplacateName markers that should not be visible in this context.
                return AbstractPelvazoCellSetFactory.StripDuplicateMarker(_uniqueNameCubeObject.UniqueName);
            }
        }

        public string Caption
        {
            get { return _uniqueNameCubeObject.Caption; }
        }

        public string Description
        {
            get { return _uniqueNameCubeObject.Description; }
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
            // Arguments are checked before matching, so a null name or cube definition throws even
            // when this object would not match.
            if (oldUniqueName == null)
            {
                throw new ArgumentNullException(nameof(oldUniqueName));
            }
            if (newUniqueName == null)
            {
                throw new ArgumentNullException(nameof(newUniqueName));
            }
            if (cubeDef == null)
            {
                throw new ArgumentNullException(nameof(cubeDef));
            }

            // A different name means this object is not affected; false is returned and nothing is
            // replaced.
            if (UniqueName != oldUniqueName)
            {
                return false;
            }

            TObject replacement = GetReplacementFromCubeDef(cubeDef, newUniqueName);
            // Null means the cube has no suitable object, so the call reports false without
            // touching the replacer.
            if (replacement == null)
            {
                return false;
            }
            // The replacer receives the original instance and its replacement.
            _replacer.Replace(UniqueNameCubeObject, replacement);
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
            // No argument checks here: any name that differs from UniqueName, null included,
            // returns false.
            if (UniqueName != uniqueName)
            {
                return false;
            }

            _replacer.Remove(_uniqueNameCubeObject);
            return true;
        }
    }
}
