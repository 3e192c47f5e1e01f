/*
 * A slice group that stands for having no slicer. It is a singleton, reached only through Instance
 * because the constructor is private. Each member is inert: it returns an empty list or sequence,
 * false, an empty caption, type None or a null filter set, and its state methods do nothing. It
 * can therefore be passed wherever a SliceGroup is expected without adding filters or captions.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Uniques;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.Slicers
{
    internal class NullSliceGroup : SliceGroup
    {
        public static readonly NullSliceGroup Instance = new NullSliceGroup();

        private NullSliceGroup() { }

        public override IReadOnlyList<PelvazoTuple> AvailableSlices
        {
            // A new empty list is returned on each read, so callers cannot share or fill a common
            // instance.
            get { return new List<PelvazoTuple>(); }
        }

        public override bool HasSelection
        {
            get { return false; }
        }

        public override string GetSelectedSlicesCaption(ICubeDefinition cubeDefinition, SlicerQuery slicerQuery, ISliceCaptionGenerator captionGenerator)
        {
            return string.Empty;
        } 

        public override IEnumerable<string> KnownFilterCaptions(ICubeDefinition cubeDefinition, SlicerQuery query, ISliceCaptionGenerator captionGenerator)
        {
            yield break;
        }

        public override SliceGroupTypes SliceGroupType
        {
            get
            {
                return SliceGroupTypes.None;
            }
        }

        public override void CopyStateFrom(SliceGroup other)
        {
        }

        public override void ResetSelections(Func<SliceGroup> getPopulated)
        {
        }

        public override ISet GetFilterSet(SlicerQuery query, ICubeDefinition cubeDef)
        {
            // Unlike the other members, this returns null rather than an empty result, so callers
            // must treat a null filter set as meaning no filter.
            return null;
        }

        [XmlIgnore]
        protected override IEnumerable<IRemappableSchemaObject> SelectionSchemaObjects
        {
            get { yield break; }
        }

        [XmlIgnore]
        protected override IEnumerable<IRemappableSchemaObject> AvailableSlicesSchemaObjects
        {
            get { yield break; }
        }

        [XmlIgnore]
        protected override IEnumerable<IRemappableReference> SelectionQueryPartIdentifiers
        {
            get { yield break; }
        }

        [XmlIgnore]
        protected override IEnumerable<IRemappableReference> AvailableSlicesQueryPartIdentifiers
        {
            get { yield break; }
        }

        public override IEnumerable<IResourceReference> GetResourceReferences()
        {
            yield break;
        }

        /// <summary>
        /// Has nothing to validate, because this group never holds a selection.
        /// </summary>
        public override void RemoveInvalidSelections(ICubeDefinition cubeDef, MdxQuery query)
        { }
    }
}
