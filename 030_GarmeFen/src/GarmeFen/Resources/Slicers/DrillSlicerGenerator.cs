/*
 * Builds the slicer entries a drillthrough target query needs from a collection of source filters.
 * GenerateSlicers gathers one definition per hierarchy, optionally seeded with the target's own
 * time context slice groups, then wraps merged sets in Hierarchize. Sets still lacking a caption
 * are wrapped in a custom set named after the hierarchy. The sets and slice groups are then
 * written into the target slicer, replacing whatever it held on the same hierarchies. Each source
 * filter is returned wrapped so it loses its slicer parts and is paired with the sliced
 * hierarchies. The cube definition is looked up from the stored connection on every use.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Licensing;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Drillthrough;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Exceptions;
using Pelvazo.FeatureSwitching;
using Pelvazo.JsonSerialization;
using Pelvazo.Logging;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Security;
using Pelvazo.Serialization;
using static Pelvazo.Query.QueryParts.QueryPart;

namespace GarmeFen.Resources.Slicers
{
    // Helper class to simplify inserting drillthrough slicers into target queries
    public class DrillSlicerGenerator
    {
        /// <summary>
        /// Used for the cube definition, the key of the target slicer's available-set query and the
        /// MDX run in ResolveCubeMember.
        /// </summary>
        private readonly ICubeConnectionInfo _connection;

        public DrillSlicerGenerator(ICubeConnectionInfo connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Read through the factory on every access; nothing is kept in a field.
        /// </summary>
        private ICubeDefinition CubeDef => CubeDefinitionFactory.GetCubeDef(_connection);

        /// <summary>
        /// Generates the necessary slicer entries to support passing the selections from a collection of filters onto non-safefiltered queries used in drillthrough
        /// </summary>
        /// <param name="filters">Collection of filters to be evaluated</param>
        /// <param name="targetSlicer">The target slicer to receive the generated slicers</param>
        /// <param name="explodedCalculationsDimensionality">The dimensionality of the calculations being turned into base measures (optional)</param>
        /// <returns>The filters, modified to not include visible members for explicitly sliced hierarchies</returns>
        public IEnumerable<IFilter> GenerateSlicers(IReadOnlyCollection<IFilter> filters, Slicer targetSlicer, List<string> explodedCalculationsDimensionality = null)
        {
            // A null argument becomes an empty list, so no hierarchy is excluded up front.
            if (explodedCalculationsDimensionality == null)
                explodedCalculationsDimensionality = new List<string>();
            var slicerDefinitions = CreateSlicerDefinitions(filters, targetSlicer, explodedCalculationsDimensionality);
            // Hierarchizing must come before naming: AlreadyHasGoodCaption treats a Hierarchize
            // template as captioned, so merged sets are not wrapped a second time.
            HierarchizeSlicerDefinitions(slicerDefinitions);
            NormalizeSlicerNames(slicerDefinitions);
            AddSliceDefinitionsToTarget(slicerDefinitions, targetSlicer);

            // The projection is lazy, so each enumeration of the result builds new wrappers around
            // the captured definitions.
            return filters.Select(f => new FilteredFilter(new RegularizedFilter(f), slicerDefinitions.Select(s => s.Hierarchy)));
        }

        private List<SlicerDefinition> CreateSlicerDefinitions(IReadOnlyCollection<IFilter> filters, Slicer targetSlicer, List<string> explodedCalculationsDimensionality)
        {
            // Need to put explicitly selected slice groups in first
            var definitions = new SlicerDefinitionCollection(
                (ResourceSwitch.ProvideTimeContextOnDrillThrough.Enabled
                        ? TargetTimeContextSlicers(filters, targetSlicer).ToList()
                        : new List<SlicerDefinition>())
                    .AsEnumerable()
                    .Reverse());
            // ToHashSet makes a new set, so the Add calls below never change the caller's list.
            var hierarchiesToAvoid = explodedCalculationsDimensionality.ToHashSet();

            // Filters are walked last to first, and the collection is reversed at the end.
            // Example: time definitions [T1, T2] and filters [F1 on A, F2 on B] give [T2, T1, B,
            // A], returned as [A, B, T1, T2]. Because of this order, the last filter supplies the
            // slice group and its sets come first.
            foreach (var slicerFilter in filters.Reverse())
            {
                foreach (var hierarchy in slicerFilter.Dimensionality)
                {
                    if (slicerFilter.SlicerSets.Dimensionality.Contains(hierarchy) && CanPassSlicerAlong(hierarchy, hierarchiesToAvoid))
                    {
                        var slicerDefinition = definitions.GetOrCreateNew(hierarchy, h => new SlicerDefinition(h));
                        PopulateSlicerDefinition(slicerFilter, hierarchy, slicerDefinition);
                    }
                    else
                        hierarchiesToAvoid.Add(hierarchy);
                }
            }

            return definitions.Reverse().ToList();
        }

        /// <summary>
        /// An iterator, so the ToList at the call site is where it runs and where its exceptions
        /// surface. Slice groups whose hierarchy does not appear in the filters' sets yield
        /// nothing.
        /// </summary>
        private IEnumerable<SlicerDefinition> TargetTimeContextSlicers(IReadOnlyCollection<IFilter> filters, Slicer targetSlicer)
        {
            var timeContextSliceGroups = targetSlicer.SliceGroups.OfType<TimeContextSliceGroup>().ToList();
            if (timeContextSliceGroups.Any())
            {
                var timeContextHelper = new AxisAndFilterTimeContextHelper(CubeDef);
                var slicerQuery = targetSlicer.GetAvailableSetQuery(_connection.Key());
                var filterSets = DrillTargetHelper.GetFilterSets(filters);

                foreach (var sliceGroup in timeContextSliceGroups)
                {
                    // Single throws if the slice group covers zero or several hierarchies.
                    string hierarchy = sliceGroup.Dimensionality.HierarchyUniqueNames.Single();
                    if (filterSets.Dimensionality().Contains(hierarchy))
                    {
                        var members = timeContextHelper.GetTimeContextProvidingMembers(new Hierarchy(hierarchy), filterSets);
                        // Exactly one context member is required; anything else aborts the
                        // drillthrough with an error.
                        if (members.IsSingular())
                            yield return TargetTimeContextSlicer(sliceGroup, slicerQuery, members.Single());
                        else
                            throw new FilterByCalculationException(CalculationFilterErrorCode.ExpectedContextIsNotSingleMember, "No single context member found for target time context slicer").ForDrillThrough();
                    }
                }
            }
        }

        /// <summary>
        /// Mutates the target's slice group by setting its selected chain before reading the slice
        /// group sets from the slicer query.
        /// </summary>
        private SlicerDefinition TargetTimeContextSlicer(TimeContextSliceGroup sliceGroup, SlicerQuery slicerQuery, IMember contextMember)
        {
            // A plain Member is used as is; any other member is resolved against the cube, and a
            // failed resolution raises the calculation error.
            var member = contextMember as Member ??
                         ResolveCubeMember(contextMember) ?? throw new FilterByCalculationException(CalculationFilterErrorCode.ExpectedContextIsCalculation, "Context member for target time context slicer is a calculation").ForDrillThrough();
            // Walks from the member up through its parents, then reverses, so the chain runs from
            // the top ancestor down, for example Year, Month, Day.
            var chain = CubeDef.GetMember(member.UniqueName).Iterate(m => m.GetParent(CubeDef)).Reverse();
            sliceGroup.SelectedSliceMemberChain = new MemberChain(chain);
            var sets = slicerQuery.SliceGroupSets(sliceGroup.Dimensionality).ToList();
            return new SlicerDefinition(sliceGroup, sets);
        }

        [CanBeNull]
        private Member ResolveCubeMember(IMember contextMember)
        {
            // Builds and runs a one-set rows query so the server reports the member's real unique
            // name.
            var mdx = AnalysisQuery.CreateRowsQuery(new SetList(new[] { contextMember.ToSet() }))
                .GetMdxCommandText($"[{_connection.CubeName}]", _connection);
            var cellSet = StaticAdomdDataManagerFactory.CreateAdomdDataManager(_connection).ExecuteTest(mdx, "");
            // Axis 1 is the rows axis. Exactly one position holding one member is required, and
            // names in Pelvazo's own unique-name form are rejected.
            if (cellSet.Axes.Count >= 2 &&
                cellSet.Axes[1].Positions.Count == 1 &&
                cellSet.Axes[1].Positions[0].Members.Count == 1 &&
                !QueryPart.IsPelvazoMemberUniqueName(cellSet.Axes[1].Positions[0].Members[0].UniqueName))
            {
                return new Member(cellSet.Axes[1].Positions[0].Members[0].UniqueName);
            }

            // Null tells the caller the member could not be pinned to a single cube member.
            return null;
        }

        private static bool CanPassSlicerAlong(string hierarchy, IReadOnlyCollection<string> hierarchiesToAvoid)
        {
            // The measures hierarchy is never passed on as a slicer.
            return hierarchy != "[Measures]" && !hierarchiesToAvoid.Contains(hierarchy);
        }

        private void PopulateSlicerDefinition(IFilter slicerFilter, string hierarchy, SlicerDefinition slicerDefinition)
        {
            // Only sets whose dimensionality includes this hierarchy are taken from the filter.
            slicerDefinition.AddSlicerSet(slicerFilter.SlicerSets.Sets.Where(s => s.Dimensionality.Contains(hierarchy)).ToList());
            // SingleOrDefault throws if the filter holds two slice groups on this hierarchy.
            var foundSliceGroup = slicerFilter.SliceGroups.SingleOrDefault(sg => sg.Dimensionality.HierarchyUniqueNames.Single() == hierarchy);
            // The first slice group seen is kept. Later tree slice groups are merged into it, and
            // any other kind is dropped.
            if (slicerDefinition.SliceGroup == null)
            {
                slicerDefinition.SliceGroup = foundSliceGroup;
            }
            else if (slicerDefinition.SliceGroup is TreeSliceGroup treeSliceGroup && foundSliceGroup is TreeSliceGroup selectionsToMergeIn)
            {
                MergeSelections(treeSliceGroup, selectionsToMergeIn.ToggledMemberChains);
            }
        }

        /// <summary>
        /// Rebuilds each primary chain as the union of its members with one matching incoming
        /// chain, sorted by LNum. Example: primary [2020, Q1, Jan] and incoming [2020, Q1] overlap
        /// on Q1, so the chain stays [2020, Q1, Jan]. Incoming chains that match no primary chain
        /// are not added.
        /// </summary>
        private void MergeSelections(TreeSliceGroup primaryTree, HashSet<MemberChain> selectionsToMergeIn)
        {
            primaryTree.ToggledMemberChains.Init(primaryTree.ToggledMemberChains.Select(primaryChain =>
                new MemberChain(FilteringChain(primaryChain, selectionsToMergeIn)
                    .Members
                    .Union(primaryChain.Members)
                    .OrderBy(m => m.LNum))));
        }

        private MemberChain FilteringChain(MemberChain primaryChain, IEnumerable<MemberChain> selectionsToMergeIn)
        {
            // A match needs the incoming chain's last member to lie in the primary chain or to be
            // its ascendant. With several matches, the first in set order wins. With none, an
            // empty chain leaves the primary unchanged.
            return selectionsToMergeIn.FirstOrDefault(chain => MemberChainsOverlap(chain, primaryChain) || IsAscendantMemberChain(chain, primaryChain)) ?? new MemberChain();
        }

        private static bool MemberChainsOverlap(MemberChain filteringChain, MemberChain primaryChain)
        {
            // Last throws on an empty filtering chain.
            return primaryChain.Members.Contains(filteringChain.Members.Last());
        }

        private bool IsAscendantMemberChain(MemberChain filteringChain, MemberChain primaryChain)
        {
            return CubeDef.IsAscendant(filteringChain.Members.Last(), primaryChain.Members.Last());
        }

        private void HierarchizeSlicerDefinitions(IReadOnlyList<SlicerDefinition> slicerDefinitions)
        {
            // Only definitions that received sets when they already held some are wrapped, using
            // the hierarchy caption.
            foreach (var slicerDefinition in slicerDefinitions.Where(sd => sd.HasMergedSlicerSets))
                slicerDefinition.Sets.ReplaceWith(HierarchizeSets(slicerDefinition.Sets));
        }

        private void NormalizeSlicerNames(IReadOnlyList<SlicerDefinition> slicerDefinitions)
        {
            // Whatever is not already a single Hierarchize, custom set or primitive set is wrapped
            // in a custom set captioned with the hierarchy name.
            foreach (var slicerDefinition in slicerDefinitions.Where(sd => !AlreadyHasGoodCaption(sd)))
                slicerDefinition.Sets.ReplaceWith(slicerDefinition.Sets.WrapInCustomSet(GetHierarchyCaption(slicerDefinition.Sets)));
        }

        private static bool AlreadyHasGoodCaption(SlicerDefinition sd)
        {
            return sd.Sets.SingleOrDefaultIfMore().IsSystemTemplate(SystemResources.Hierarchize) || sd.Sets.SingleOrDefaultIfMore().IsSystemTemplate(SystemResources.CustomSet) || sd.Sets.SingleOrDefaultIfMore() is IPrimitiveSet;
        }

        private SetTemplateInstance HierarchizeSets(IReadOnlyList<ISet> sets)
        {
            return (SystemTemplate.Hierarchize(new SetList(sets), GetHierarchyCaption(sets)));
        }

        private LocalizableString GetHierarchyCaption(IReadOnlyList<ISet> sets)
        {
            // Single throws unless the sets span exactly one hierarchy.
            return new LocalizableString(CubeDef.GetHierarchy(sets.Dimensionality().Single()).Caption);
        }

        private void AddSliceDefinitionsToTarget(IReadOnlyList<SlicerDefinition> slicerDefinitions, Slicer targetSlicer)
        {
            var allNewSlicerSets = slicerDefinitions.SelectMany(sd => sd.Sets).ToList();

            // Sets are written before slice groups; both steps replace existing entries by the
            // hierarchies of the new sets.
            AddOrOverwriteSlicerSets(allNewSlicerSets, targetSlicer);
            AddOrOverwriteSliceGroups(slicerDefinitions, targetSlicer, allNewSlicerSets);
        }

        private static void AddOrOverwriteSliceGroups(IReadOnlyList<SlicerDefinition> slicerDefinitions, Slicer targetSlicer, List<ISet> allNewSlicerSets)
        {
            // New slice groups come first, followed by existing ones that share no hierarchy with
            // any new set.
            targetSlicer.SliceGroups = slicerDefinitions.Select(d => d.SliceGroup).Concat(
                targetSlicer.SliceGroups
                    .Where(sg => sg.DimensionalityUniqueNames.Intersect(allNewSlicerSets.Dimensionality()).None())).Cast<SliceGroup>().ToList();
        }

        private void AddOrOverwriteSlicerSets(IReadOnlyList<ISet> allNewSlicerSets, Slicer targetSlicer)
        {
            // The layer's set list is cast to List and edited in place: sets touching a new
            // hierarchy are removed and the new sets are put at the front.
            var slicerSets = (List<ISet>)targetSlicer.GetAvailableSetQuery(_connection.Key()).Layers.Sets;
            slicerSets.RemoveAll(s => s.Dimensionality.Intersect(allNewSlicerSets.Dimensionality()).Any());
            slicerSets.InsertRange(0, allNewSlicerSets);
        }


        // Ensures safe set dimensionality, using hierarchies as keys
        private class SlicerDefinitionCollection : KeyedCollection<string, SlicerDefinition>
        {
            public SlicerDefinitionCollection(IEnumerable<SlicerDefinition> definitions) : base()
            {
                foreach (var definition in definitions)
                    Add(definition);
            }

            protected override string GetKeyForItem(SlicerDefinition item)
            {
                return item.Hierarchy;
            }
        }

        /// <summary>
        /// Gathers, for one hierarchy, the sets passed along and the slice group chosen for it.
        /// </summary>
        private class SlicerDefinition
        {
            public SlicerDefinition(string hierarchy)
            {
                Hierarchy = hierarchy;
                Sets = new List<ISet>();
            }

            public SlicerDefinition(ISliceGroup sliceGroup, List<ISet> sets) : this(sliceGroup.Dimensionality.HierarchyUniqueNames.Single())
            {
                SliceGroup = sliceGroup;
                // The supplied list itself becomes Sets, so later additions extend it.
                Sets = sets;
            }

            public string Hierarchy { get; }
            public List<ISet> Sets { get; }
            public ISliceGroup SliceGroup { get; set; }
            public bool HasMergedSlicerSets { get; private set; }

            public void AddSlicerSet(IReadOnlyList<ISet> slicerSet)
            {
                // Becomes true when a call finds sets already present, which marks the definition
                // for hierarchizing.
                HasMergedSlicerSets = Sets.Any();
                Sets.AddRange(slicerSet);
            }
        }

        // Adds an extra layer of functionality to filters so that it is better-adapted for drillthrough queries
        private class RegularizedFilter : IFilter
        {
            private readonly IFilter _inner;

            public RegularizedFilter(IFilter inner)
            {
                _inner = inner;
            }

            // When passing filter sets onto primary filters, screen out empty and pelvazo precedence type singletons (leaving custom sets in place)
            public FilterPrecedenceType FilterPrecedenceType => _inner.FilterPrecedenceType != FilterPrecedenceType.SafeFilter
                ? _inner.FilterPrecedenceType
                : FilterPrecedenceType.Normal;

            /// <summary>
            /// A new SetList is built on every read, carrying the adjusted precedence.
            /// </summary>
            public SetList Sets => new SetList(_inner.Sets.Sets.FlattenSingularCustomSets(false)).SetFilterPrecedenceType(FilterPrecedenceType);

            public IEnumerable<string> Dimensionality => _inner.Dimensionality;

            /// <summary>
            /// Writes pass straight through to the inner filter.
            /// </summary>
            public Guid VisibilityGroup { get => _inner.VisibilityGroup; set => _inner.VisibilityGroup = value; }

            public IEnumerable<string> ComponentCaptions(string hierarchy, ICubeDefinition cubeDefinition, ICubeConnectionInfo connection)
            {
                return _inner.ComponentCaptions(hierarchy, cubeDefinition, connection);
            }

            // Remove anything beyond core sets
            public SetList SlicerSets => new SetList();

            public IReadOnlyList<ISliceGroup> SliceGroups => Array.Empty<ISliceGroup>();

            public bool RequiresTimeContext => _inner.RequiresTimeContext;
        }
    }
}
