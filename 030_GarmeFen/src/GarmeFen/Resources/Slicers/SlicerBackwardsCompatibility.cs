using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Slicers
{
    internal static class SlicerBackwardsCompatibility
    {
        #region Xml Upgrade
        internal static void UpgradeXml(XElement resourceXml, Version oldSchemaVersion)
        {
            // Upgrades run in schema order, so an old resource passes through each step it
            // predates.
            if (oldSchemaVersion < new Version(17, 0))
            {
                UpgradeXmlFrom16To17(resourceXml);
            }
            if (oldSchemaVersion < new Version(18, 0))
            {
                LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(resourceXml);
            }
        }

        public static void UpgradeXmlFrom16To17(XElement resourceXml)
        {
            // Date range bounds were stored as plain members; each is rewritten under its new
            // element name as a serializable wrapper.
            var dateRangeSliceMembers = resourceXml.Elements("SliceGroups", "Item", "DateRangeSliceGroup");
            dateRangeSliceMembers.Elements("FromDate").ReplaceWith(m =>
                SerializableUnknownType.Serializable(m.Deserialize<PelvazoMember>()).Serialize(new XmlSerializerNamespaces(), "SerializedFromMember"));
            dateRangeSliceMembers.Elements("ToDate").ReplaceWith(m =>
                SerializableUnknownType.Serializable(m.Deserialize<PelvazoMember>()).Serialize(new XmlSerializerNamespaces(), "SerializedToMember"));

            // Runs after the date members are rewritten.
            OlapResourceBackwardsCompatibility.RemoveQueryPartWrapper(resourceXml);
        }
        #endregion

        #region CurrentDate Upgrade

        /// <summary>
        /// Runs once per slicer: version 0 marks it as not yet upgraded, and setting 1 at the end
        /// stops a repeat on the next load.
        /// </summary>
        public static void DeferredUpgrade(Slicer slicer, IEnumerable<ICubeDefinition> cubeDefs)
        {
            if (slicer.DeferredUpgradeVersion == 0)
            {
                foreach (var dateRangeSliceGroup in slicer.SliceGroups.OfType<DateRangeSliceGroup>()
                                                          .Where(dr => CurrentPeriodPlaceholder.Equals(dr.ToDate)))
                {
                    // Becomes null when the cube is not available or no current-period template
                    // fits, which drops the placeholder.
                    dateRangeSliceGroup.ToDate = CurrentPeriodMemberTemplateInstanceSelection(slicer, dateRangeSliceGroup, cubeDefs);
                }

                foreach (var dropDownTreeSliceGroup in slicer.SliceGroups.OfType<DropDownTreeSliceGroup>().Where(dd => IsCurrentPeriod(dd.SelectedSliceMemberChain)))
                {
                    var selectedMemberChain = CurrentPeriodMemberTemplateInstanceSelection(slicer, dropDownTreeSliceGroup, cubeDefs);
                    dropDownTreeSliceGroup.SelectedSliceMemberChain = selectedMemberChain == null ? null : new MemberChain(selectedMemberChain);
                }
                slicer.DeferredUpgradeVersion = 1;
            }
        }

        /// <summary>
        /// Matches only a chain holding exactly the placeholder member; a longer chain is left
        /// alone.
        /// </summary>
        private static bool IsCurrentPeriod(MemberChain memberChain) => memberChain != null && CurrentPeriodPlaceholder.Equals(memberChain.Members.SingleOrDefaultIfMore());

        private static readonly string CurrentPeriodUniqueName = $"[Latest:{QueryConstants.PelvazoToken}]";
        internal static PelvazoMember CurrentPeriodPlaceholder => new(CurrentPeriodUniqueName, null);

        /// <summary>
        /// Replaces a "latest period" placeholder with a member that refers to a current-period
        /// template added to the slicer's available-set query.
        /// </summary>
        private static IPelvazoMember CurrentPeriodMemberTemplateInstanceSelection(Slicer slicer, SliceGroup sliceGroup, IEnumerable<ICubeDefinition> cubeDefs)
        {
            var cubeDef = cubeDefs.FirstOrDefault(c => c.ConnectionKey.Equals(sliceGroup.ConnectionKey));
            if (cubeDef == null)
            {
                return null;
            }

            var currentPeriodTemplateResolver = new CurrentPeriodTemplateResolver(cubeDef);
            var availableSetQuery = slicer.GetAvailableSetQuery(sliceGroup.ConnectionKey);
            var currentPeriodTemplateId = currentPeriodTemplateResolver.CurrentPeriodTemplateId(
                availableSetQuery.SliceGroupSets(sliceGroup.Dimensionality).ToList());

            if (currentPeriodTemplateId == null)
            {
                return null;
            }

            var currentPeriodTemplate = AddCurrentPeriodTemplateToQuery(sliceGroup, currentPeriodTemplateId.Value, availableSetQuery, cubeDef);
            return new Olap.Query.QueryMember(QueryPart.QueryMemberUniqueName(currentPeriodTemplate), currentPeriodTemplate, availableSetQuery, cubeDef);
        }

        private static MemberTemplateInstance AddCurrentPeriodTemplateToQuery(
            SliceGroup sliceGroup, Guid currentPeriodTemplateId, Olap.Query.SlicerQuery availableSetQuery, ICubeDefinition cubeDef)
        {
            var currentPeriodTemplate = (MemberTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(currentPeriodTemplateId);
            // Single() requires the slice group to span exactly one hierarchy; a multi-hierarchy
            // group throws here.
            currentPeriodTemplate.SetInstanceValue("@TimeHierarchy", new Hierarchy(sliceGroup.DimensionalityUniqueNames.Single()));
            currentPeriodTemplate.Dimensionality.Init(sliceGroup.DimensionalityUniqueNames);
            
            var sourceSetList = GetSourceSetList(sliceGroup, availableSetQuery, cubeDef);
            // Inserted right after the last set of the same dimensionality, or at the start when
            // none exists (FindLastIndex gives -1, so index 0).
            sourceSetList.Sets.Insert(sourceSetList.Sets.FindLastIndex(s => s.Dimensionality.AreEqual(sliceGroup.DimensionalityUniqueNames)) + 1, currentPeriodTemplate.ToSet());
            return currentPeriodTemplate;
        }

        private static SetList GetSourceSetList(SliceGroup sliceGroup, Olap.Query.SlicerQuery availableSetQuery, ICubeDefinition cubeDef)
        {
            var sliceGroupSet = availableSetQuery.SliceGroupSets(sliceGroup.Dimensionality).SingleOrDefaultIfMore();
            // A set that already wraps a set list gets the template added to that list directly.
            if (sliceGroupSet.IsSimpleSetListWrapper())
            {
                return (SetList)((SetTemplateInstance) sliceGroupSet).GetInstanceValue("@Set");
            }
            if (sliceGroupSet != null)
            {
                var sourceSetList = new SetList(sliceGroupSet);
                // A blank or default "Untitled" name is replaced by the set's caption so the new
                // wrapper keeps a meaningful label.
                var sliceGroupSetName = sliceGroupSet.Name.IsNullOrEmpty() || sliceGroupSet.Name.Value == QueryPartText.Label_Untitled
                                            ? new LocalizableString(sliceGroupSet.GetCaption(cubeDef, availableSetQuery))
                                            : sliceGroupSet.Name;

                // The single set is moved into a new list and wrapped in a custom set in its
                // place, so the template can sit beside it.
                availableSetQuery.ReplaceQueryPartInternal(sliceGroupSet, sourceSetList.WrapInCustomSet(sliceGroupSetName));
                return sourceSetList;
            }
            // With no set, or more than one, for this dimensionality, the template goes into the
            // query's top-level layers.
            return availableSetQuery.Layers;
        }
        #endregion

    }
}
