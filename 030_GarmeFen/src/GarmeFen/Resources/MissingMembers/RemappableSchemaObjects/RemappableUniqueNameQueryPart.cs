/*
 * Base for remappable wrappers around a query part with a unique name. Unlike the cube-object
 * wrapper, it rewrites the query part in place. RemapUniqueName matches the part's unique name and
 * asks the subclass for a replacement from the cube definition. It then copies the replacement's
 * unique name into the part and resets the part's dimensionality to the new hierarchy. Removal and
 * measure-group or member-property operations always return false, and Usage is fixed at Show.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    /// <summary>
    /// Base class for remapping schema objects.
    /// </summary>
    internal abstract class RemappableUniqueNameQueryPart : IRemappableUniqueNameObject, IRemappableSchemaObject
    {
        private readonly IHasAUniqueName _queryPart;

        public abstract T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor);

        protected abstract IUniqueNameCubeObject GetReplacement(ICubeDefinition cubeDefinition, string uniqueName);

        protected RemappableUniqueNameQueryPart([NotNull]IHasAUniqueName queryPart)
        {
            if (queryPart == null)
            {
                throw new ArgumentNullException(nameof(queryPart));
            }

            _queryPart = queryPart;
        }

        public string UniqueName
        {
            get { return _queryPart.UniqueName; }
        }

        public string Caption
        {
            get { return _queryPart.Caption; }
        }

        public string Description
        {
            // Description is an object on the query part; its Value is exposed, or null when there
            // is no description.
            get { return _queryPart.Description?.Value; }
        }

        public SchemaObjectUsages Usage
        {
            get { return SchemaObjectUsages.Show; }
        }
        
        public string HierarchyUniqueName
        {
            // SingleOrDefault returns null for an empty dimensionality and throws if more than one
            // hierarchy is present.
            get { return _queryPart.Dimensionality.SingleOrDefault(); }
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
            if (UniqueName != oldUniqueName)
            {
                return false;
            }

            // cubeDef is passed on unchecked, so a null value is handled by the subclass's lookup.
            IUniqueNameCubeObject replacement = GetReplacement(cubeDef, newUniqueName);
            if (replacement == null)
            {
                return false;
            }

            // The name is taken from the cube object, not from newUniqueName, so the part gets the
            // cube's exact spelling.
            _queryPart.UniqueName = replacement.UniqueName;
            // Dimensionality is reset to the single new hierarchy, and DimensionalityPercolated is
            // cleared so the part is marked as not yet percolated.
            _queryPart.Dimensionality.Init(newHierarchy.ToEnumerable());
            _queryPart.DimensionalityPercolated = false;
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
            // Query parts are never removed through this wrapper.
            return false;
        }
    }
}
