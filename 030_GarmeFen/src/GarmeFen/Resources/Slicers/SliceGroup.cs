/*
 * Supplies the shared base for slicer filter groups. A group keeps the hierarchies it filters, its
 * connection, label and a per-instance Id, while subclasses add their own selections, available
 * slices and filter set. The constructor resolves each dimension name against the cube, and the
 * hierarchy list it builds drives DimensionalityUniqueNames, Dimensionality and the schema objects
 * gathered for remapping. Two IsInvalidSelection overloads give subclasses the rules for dropping
 * selected members: one judges by hierarchy and cube alone, and one also accepts members still
 * backed by the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.SchemaRemapping;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.Slicers
{
    [Serializable]
    public abstract class SliceGroup
        : ISliceGroup
    {
        [XmlIgnore]
        public IEnumerable<string> DimensionalityUniqueNames
        {
            // Recomputed from DimensionalityHierarchies on every read, so it follows later changes
            // to that list; Dimensionality likewise builds a new object on each call.
            get { return DimensionalityHierarchies.Select(h => h.UniqueName); }
        }

        public Dimensionality Dimensionality => new Dimensionality(DimensionalityUniqueNames);

        public ConnectionKey ConnectionKey { get; set; }

        [CanBeNull]
        public string Label { get; set; }

        [CanBeNull]
        public string Description { get; set; }

        public virtual bool IsAffectedByFilters => true;

        [XmlIgnore]
        public bool NewSelections { get; set; }

        [XmlIgnore]
        public bool SliceLimitExceeded { get; set; }

        [XmlElement("Dimensionality")]
        public SerializableUnknownTypeList<IPelvazoHierarchy> DimensionalityHierarchies { get; set; } = new SerializableUnknownTypeList<IPelvazoHierarchy>();

        /// <summary>
        /// Each instance starts with a fresh Guid, which the public setter can replace.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();

        protected SliceGroup()
        {
        }

        protected SliceGroup(ICubeDefinition cubeDef, IEnumerable<string> dimensionality)
            : this()
        {
            ConnectionKey = cubeDef.ConnectionKey;
            // Every name yields one entry, in order: the cube hierarchy, else the key attribute,
            // else a placeholder attribute hierarchy that carries only the name. Unknown names are
            // therefore kept rather than dropped, and the count matches the input.
            DimensionalityHierarchies.ReplaceWith(dimensionality.Select(h =>
            {
                IPelvazoHierarchy hier = cubeDef.GetHierarchy(h);
                if (hier == null)
                {
                    hier = cubeDef.GetKeyAttribute(h);
                    if (hier == null)
                    {
                        hier = new PelvazoHierarchy { UniqueName = h, HierarchyOrigin = PelvazoHierarchyOrigin.AttributeHierarchy };
                    }
                }
                return hier;
            }));
        }

        public virtual IEnumerable<ISet> ExtraAvailableSets(ICubeDefinition cubeDef)
        {
            // The default adds no extra sets; subclasses can override it to offer more.
            return Array.Empty<ISet>();
        }

        [XmlIgnore]
        public IEnumerable<IRemappableSchemaObject> SchemaObjects
        {
            get
            {
                // Hierarchy objects come first, then the subclass's selection objects and
                // available-slice objects, joined lazily by LINQ Concat.
                return RemappableSchemaObjectGenerator
                        .GetSchemaObjects(DimensionalityHierarchies, SchemaObjectUsages.MdxParameterName)
                        .Concat(SelectionSchemaObjects)
                        .Concat(AvailableSlicesSchemaObjects);
            }
        }
        [XmlIgnore]
        public IEnumerable<IRemappableReference> QueryPartIdentifiers
        {
            get { return SelectionQueryPartIdentifiers.Concat(AvailableSlicesQueryPartIdentifiers); }
        }

        [XmlIgnore]
        public virtual FilterPrecedenceType FilterPrecedenceType => FilterPrecedenceType.Flexible;

        [XmlIgnore]
        protected abstract IEnumerable<IRemappableSchemaObject> SelectionSchemaObjects { get; }
        [XmlIgnore]
        protected abstract IEnumerable<IRemappableSchemaObject> AvailableSlicesSchemaObjects { get; }

        [XmlIgnore]
        protected abstract IEnumerable<IRemappableReference> SelectionQueryPartIdentifiers { get; }
        [XmlIgnore]
        protected abstract IEnumerable<IRemappableReference> AvailableSlicesQueryPartIdentifiers { get; }

        public abstract IReadOnlyList<PelvazoTuple> AvailableSlices { get; }
        public abstract bool HasSelection { get; }
        public abstract IEnumerable<IResourceReference> GetResourceReferences();

        public abstract void RemoveInvalidSelections(ICubeDefinition cubeDef, MdxQuery query);

        /// <summary>
        /// Null selections and Pelvazo-generated member names are never treated as invalid. Any
        /// other member is invalid if it lies outside this filter's hierarchies or is absent from
        /// the cube.
        /// </summary>
        protected bool IsInvalidSelection(IPelvazoMember pelvazoMember, ICubeDefinition cubeDef)
        {
            if (pelvazoMember == null || pelvazoMember.UniqueName.IsPelvazoMemberUniqueName())
            {
                return false;
            }
            return IsWrongDimensionality(pelvazoMember) || IsNotInCube(pelvazoMember, cubeDef);
        }

        /// <summary>
        /// Query-aware variant in which null counts as valid and a member outside the hierarchies
        /// is invalid. Because &amp;&amp; binds tighter than ||, any other member is invalid only
        /// when it is both missing from the cube and not backed by the query. Generated names get
        /// no exemption here, so they depend on IsNotInQuery.
        /// </summary>
        protected bool IsInvalidSelection(IPelvazoMember pelvazoMember, ICubeDefinition cubeDef, MdxQuery query)
        {
            if (pelvazoMember == null)
            {
                return false;
            }
            return IsWrongDimensionality(pelvazoMember)
                    || IsNotInCube(pelvazoMember, cubeDef) && IsNotInQuery(pelvazoMember, query);
        }

        private bool IsWrongDimensionality(IPelvazoMember pelvazoMember)
        {
            return !DimensionalityUniqueNames.Contains(pelvazoMember.Hierarchy);
        }

        private static bool IsNotInCube(IPelvazoMember pelvazoMember, ICubeDefinition cubeDef)
        {
            // A null cube definition makes every member count as not in the cube.
            return cubeDef?.GetMember(pelvazoMember.UniqueName) == null;
        }

        private static bool IsNotInQuery(IPelvazoMember pelvazoMember, MdxQuery query)
        {
            var memberUniqueName = pelvazoMember.UniqueName;
            // A name tied to a query part is judged only by whether that part exists in the query;
            // a null query counts as not found.
            var sourceQueryPartGuid = memberUniqueName.SourceQueryPartGuid();
            if (sourceQueryPartGuid != null)
            {
                return query?.FindQueryPart(sourceQueryPartGuid.Value) == null;
            }
            var sourceCalculatedMemberResourceId = memberUniqueName.SourceCalculatedMemberResourceId();
            // A name tied to a calculated member resource counts as present while the query has at
            // least one instance of it.
            if (sourceCalculatedMemberResourceId != null)
            {
                return query == null
                       || !query.FindCalculatedMemberInstances(new[] { sourceCalculatedMemberResourceId.Value }).Any();
            }
            // A name tied to neither source cannot be backed by the query, so the cube check alone
            // decides it.
            return true;
        }

        public abstract string GetSelectedSlicesCaption(ICubeDefinition cubeDefinition,
                                                        SlicerQuery slicerQuery,
                                                        ISliceCaptionGenerator captionGenerator);

        public abstract IEnumerable<string> KnownFilterCaptions(ICubeDefinition cubeDefinition,
                                                                SlicerQuery query,
                                                                ISliceCaptionGenerator captionGenerator);

        public abstract SliceGroupTypes SliceGroupType { get; }
        public abstract void CopyStateFrom(SliceGroup other);
        public abstract void ResetSelections(Func<SliceGroup> getPopulated);
        public abstract ISet GetFilterSet(SlicerQuery query, ICubeDefinition cubeDef);
    }
}
