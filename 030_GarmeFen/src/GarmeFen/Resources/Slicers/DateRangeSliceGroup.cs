/*
 * Models a date range filter over a list of date members. The group keeps its candidate dates in
 * Slices and two bounds, FromDate and ToDate, where FromDate may be the AllDates sentinel to leave
 * the start open. Construction filters the incoming tuples into Slices and then resets the bounds
 * to run from AllDates to the last slice. GetFilterSet and the combined caption first clear any
 * bound that no longer fits the cube, so they change state before reading it. The filter is a
 * PeriodsBetween set from start to end, or an empty slicer when a bound is missing, and the bounds
 * are serialized through wrapper properties while the raw members are marked XmlIgnore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.SchemaRemapping;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Serialization;
using Pelvazo.Utilities;
using IPelvazoMember = Pelvazo.Query.CubeModel.IPelvazoMember;

namespace GarmeFen.Resources.Slicers
{
    [Serializable]
    public class DateRangeSliceGroup
        : SliceGroup
    {
        /// <summary>
        /// Sentinel unique name for the open start. AllDates builds a new member from it on every
        /// read, so the code compares against it with Equals.
        /// </summary>
        public static readonly string AllDatesUniqueName = $"[AllDates:{QueryConstants.PelvazoToken}]";

        [XmlIgnore]
        public List<IPelvazoMember> Slices { get; }

        public override IReadOnlyList<PelvazoTuple> AvailableSlices
        {
            // Wraps each date member in a one-member tuple and builds a new list on every read.
            get { return Slices.Select(s => new PelvazoTuple(s.ToEnumerable())).ToList(); }
        }

        /// <summary>
        /// A group counts as selected once it has an end date; a start alone does not count.
        /// </summary>
        public override bool HasSelection => ToDate != null;

        public override SliceGroupTypes SliceGroupType => SliceGroupTypes.DateRange;

        public static PelvazoMember AllDates => new PelvazoMember(AllDatesUniqueName, string.Empty);

        [XmlIgnore]
        public bool IsFromAllDates => AllDates.Equals(FromDate);

        [XmlIgnore]
        public IPelvazoMember FromDate { get; set; }

        [XmlIgnore]
        public IPelvazoMember ToDate { get; set; }

        /// <summary>
        /// For XML serialization only.
        /// </summary>
        public SerializableUnknownType<IPelvazoMember> SerializedFromMember
        {
            [ForXmlSerializationOnly]
            get { return SerializableUnknownType.Serializable(FromDate); }
            [ForXmlSerializationOnly]
            set { FromDate = SerializableUnknownType.GetValue(value); }
        }

        /// <summary>
        /// For XML serialization only.
        /// </summary>
        public SerializableUnknownType<IPelvazoMember> SerializedToMember
        {
            [ForXmlSerializationOnly]
            get { return SerializableUnknownType.Serializable(ToDate); }
            [ForXmlSerializationOnly]
            set { ToDate = SerializableUnknownType.GetValue(value); }
        }

        public DateRangeSliceGroup()
        {
            // Slices is XmlIgnore and get-only, so a group created through this constructor keeps
            // only its serialized bounds and starts with an empty Slices list.
            Slices = new List<IPelvazoMember>();
        }

        public DateRangeSliceGroup(ICubeDefinition cubeDef,
                                   IEnumerable<string> dimensionality,
                                   IEnumerable<PelvazoTuple> slices,
                                   string label = null,
                                   string description = null)
            : base(cubeDef, dimensionality)
        {
            Slices = new List<IPelvazoMember>();
            SetAvailableSlices(slices, cubeDef);
            Label = label;
            Description = description;
        }

        private void SetAvailableSlices(IEnumerable<PelvazoTuple> slices, ICubeDefinition cubeDef)
        {
            // Each tuple must hold exactly one member, because Single throws otherwise. Members
            // whose unique name ends in UNKNOWNMEMBER (ordinal match) are dropped before the rest
            // pass through cubeDef.DatePopulatedMembers, and the result replaces the list
            // contents.
            Slices.ReplaceWith(
                               cubeDef.DatePopulatedMembers(
                                                            slices.Select(s => s.Members.Single())
                                                                  .Where(m => !m.UniqueName.EndsWith("UNKNOWNMEMBER",
                                                                                                     StringComparison.Ordinal)))
                              );
            // Resetting against this same group sets the range to run from AllDates to the last
            // remaining slice, or leaves a null end when no slice survives.
            ResetSelections(() => this);
        }

        public override void CopyStateFrom(SliceGroup other)
        {
            // Bounds are taken from another date range group; the member references are shared,
            // not cloned.
            other.IfIs<DateRangeSliceGroup>(dr =>
                                            {
                                                FromDate = dr.FromDate;
                                                ToDate = dr.ToDate;
                                            });
        }

        public override void ResetSelections(Func<SliceGroup> getPopulated)
        {
            FromDate = AllDates;
            // The end comes from whichever group getPopulated returns, so a caller can reset
            // against a different, populated instance. The start always returns to the open
            // AllDates bound.
            ToDate = getPopulated()
                .IfIs<DateRangeSliceGroup, IPelvazoMember>(dr => dr.Slices.LastOrDefault());
        }

        public void SetSelections(IPelvazoMember selectedFromDate, IPelvazoMember selectedToDate)
        {
            // An AllDates start is kept only when slices exist. Otherwise, and for any other
            // member, the start snaps to the matching slice or falls back to the first slice. For
            // example, with slices Jan, Feb and Mar and a requested start of Dec, FromDate becomes
            // Jan; with no slices it becomes null.
            FromDate = AllDates.Equals(selectedFromDate) && Slices.Any()
                ? AllDates
                : Slices.FirstOrDefault(s => s.Equals(selectedFromDate)) ?? Slices.FirstOrDefault();
            // Unlike the start, an end that is not in Slices is still kept as given. Only a null
            // request falls back to the last slice.
            ToDate = Slices.FirstOrDefault(s => s.Equals(selectedToDate)) ?? selectedToDate ??
                Slices.LastOrDefault();
        }

        public override ISet GetFilterSet(SlicerQuery query, ICubeDefinition cubeDef)
        {
            // When the query has no slice group set for this dimensionality, the group contributes
            // no filter, which is signalled by null rather than an empty set.
            if (query.SliceGroupSets(Dimensionality).ToList().None())
            {
                return null;
            }
            // Invalid bounds are cleared on the instance itself before the set is built, so a
            // stale member becomes null and leads to an empty slicer below.
            RemoveInvalidSelections(cubeDef, query);
            return GetFilterSet(query, cubeDef, FromDate, ToDate);
        }

        private ISet GetFilterSet(SlicerQuery query, ICubeDefinition cubeDef, IPelvazoMember fromDate, IPelvazoMember toDate)
        {
            // A missing bound yields an empty slicer over this group's hierarchies instead of
            // null.
            if (fromDate == null || toDate == null)
            {
                return SlicerExtensions.EmptySlicer(DimensionalityUniqueNames.ToList());
            }
            // The open AllDates start becomes the template's null member as the lower end of the
            // periods.
            ISetComponent fromMember = AllDates.Equals(fromDate)
                ? SystemTemplate.NullMember
                : SlicerFilterProvider.GetSlicerMember(fromDate, query);
            ISetComponent toMember = ToSliceMember(query, toDate);
            // An end that resolves to no slicer member also falls back to an empty slicer.
            if (toMember != null)
            {
                return PeriodsBetween(fromDate, toDate, fromMember, toMember, query, cubeDef);
            }
            ISet emptySet = SlicerExtensions.EmptySlicer(DimensionalityUniqueNames.ToList());
            return emptySet;
        }

        private static ISetComponent ToSliceMember(SlicerQuery query, IPelvazoMember toDate)
        {
            ISetComponent slicerMember = SlicerFilterProvider.GetSlicerMember(toDate, query);
            // When the resolved member is an IMember and AsCurrentTimeMember returns a value, that
            // value replaces it; otherwise the slicer member is used as is.
            IMember currentTimeMember = (slicerMember as IMember)?.AsCurrentTimeMember();
            ISetComponent sliceMember = currentTimeMember ?? slicerMember;
            return sliceMember;
        }

        private ISet PeriodsBetween(IPelvazoMember fromDate,
                                    IPelvazoMember toDate,
                                    ISetComponent fromMember,
                                    ISetComponent toMember,
                                    SlicerQuery query,
                                    ICubeDefinition cubeDef)
        {
            SetTemplateInstance periods = SystemTemplate.PeriodsBetween(fromMember, toMember);
            // Marks the set as a slicer parameter owned by this group's Id.
            periods.IsSlicerParameter = true;
            periods.SlicerUniqueId = Id;
            var toCaption = toMember.GetCaption(cubeDef, query);
            // The name shows only the end caption for a single date or an open start, and "from -
            // to" otherwise. For example, Jan to Mar gives "Jan - Mar", while AllDates to Mar
            // gives "Mar".
            periods.Name = new LocalizableString(Equals(fromDate, toDate) || AllDates.Equals(fromDate)
                                                     ? toCaption
                                                     : $"{fromMember.GetCaption(cubeDef, query)} - {toCaption}");
            return periods;
        }

        [XmlIgnore]
        protected override IEnumerable<IRemappableSchemaObject> SelectionSchemaObjects
        {
            get { return RemappableSchemaObjectGenerator.GetSelectionSchemaObjects(this); }
        }

        [XmlIgnore]
        protected override IEnumerable<IRemappableSchemaObject> AvailableSlicesSchemaObjects
        {
            get
            {
                return RemappableSchemaObjectGenerator.GetSchemaObjects(Slices,
                                                                        SchemaObjectUsages.MdxParameterName);
            }
        }

        [XmlIgnore]
        protected override IEnumerable<IRemappableReference> SelectionQueryPartIdentifiers
        {
            get { return QueryPartReferenceGenerator.GetQueryPartReferences(this); }
        }


        [XmlIgnore]
        protected override IEnumerable<IRemappableReference> AvailableSlicesQueryPartIdentifiers
        {
            get { return QueryPartReferenceGenerator.GetQueryPartReferences(Slices); }
        }

        public override IEnumerable<IResourceReference> GetResourceReferences()
        {
            return ResourceReferenceFinder.GetResourceReferences(this);
        }

        public override void RemoveInvalidSelections(ICubeDefinition cubeDef, MdxQuery query)
        {
            // Uses the overload that ignores the query, so generated member names stay and any
            // other bound outside the hierarchies or absent from the cube is cleared.
            if (IsInvalidSelection(FromDate, cubeDef))
            {
                FromDate = null;
            }
            if (IsInvalidSelection(ToDate, cubeDef))
            {
                ToDate = null;
            }
        }

        public override string GetSelectedSlicesCaption(ICubeDefinition cubeDefinition,
                                                        SlicerQuery slicerQuery,
                                                        ISliceCaptionGenerator captionGenerator)
        {
            return SelectionsCaption(cubeDefinition, slicerQuery, captionGenerator);
        }

        public override IEnumerable<string> KnownFilterCaptions(ICubeDefinition cubeDefinition,
                                                                SlicerQuery query,
                                                                ISliceCaptionGenerator captionGenerator)
        {
            // Yields exactly one caption, the same text as GetSelectedSlicesCaption, with the same
            // clean-up side effect.
            yield return SelectionsCaption(cubeDefinition, query, captionGenerator);
        }

        private string SelectionsCaption(ICubeDefinition cubeDefinition,
                                         SlicerQuery slicerQuery,
                                         ISliceCaptionGenerator captionGenerator)
        {
            // Captions are built after the same clean-up, so reading this caption can null out
            // bounds as a side effect.
            RemoveInvalidSelections(cubeDefinition, slicerQuery);
            // Without an end, the whole range reads as having no slices, whatever the start holds.
            if (ToDate == null)
            {
                return SlicerText.Label_NoSlices;
            }
            // The sentinel is checked before null, so an open start gets its own label instead of
            // a generated caption.
            string left = IsFromAllDates ? ResourceText.Label_AllDates 
                        : FromDate == null ? SlicerText.Label_NoSliceSelected
                        : captionGenerator.Caption(FromDate);
            string right = ToDate == null
                ? SlicerText.Label_NoSliceSelected
                : captionGenerator.Caption(ToDate);
            return $"{left} - {right}";
        }

        public string FromCaption(ISliceCaptionGenerator captionGenerator)
        {
            // Unlike SelectionsCaption, FromCaption and ToCaption read the bounds as they stand,
            // without clearing invalid ones first.
            if (IsFromAllDates)
            {
                return ResourceText.Label_AllDates;
            }
            return FromDate == null
                    ? SlicerText.Label_NoSliceSelected
                    : captionGenerator.Caption(FromDate);
        }

        public string ToCaption(ISliceCaptionGenerator captionGenerator)
        {
            return ToDate == null
                ? SlicerText.Label_NoSliceSelected
                : captionGenerator.Caption(ToDate);
        }
    }
}
