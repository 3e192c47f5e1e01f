/*
 * Turns a user's selection in a cell set into drill actions for the resource's analysis query.
 * DrillDown and DrillUp choose a branch by the shape of the selection: nothing selected, only
 * headers, or only cells. Any other mix throws DrillingException. Each branch builds its actions
 * through the injected factory, but guard methods first reject members from different hierarchies
 * or levels, calculated members, and hierarchies that have no single-hierarchy set. The query, its
 * axes and the cube definition are read from the resource on every access, and the minor-axis
 * level comes from the latest snapshot, so results follow the current state of both.
 */
namespace GarmeFen.Resources.CellSets.Drilling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Collections;
    using Pelvazo.CubeModel;
    using Pelvazo.Query.QueryParts;

    public class DrillProcessManager : IDrillProcessManager
    {
        /// <summary>
        /// Source of the query, the cube definition and the choice of minor axis.
        /// </summary>
        private CellSetResource resource;

        /// <summary>
        /// Supplies the cell snapshot that MinorAxisLevel reads; a null snapshot makes that level
        /// null.
        /// </summary>
        private ICellSetSnapshotProvider snapshotProvider;

        /// <summary>
        /// Creates every IDrillAction returned here; this class only decides which actions to
        /// create and for what.
        /// </summary>
        private IDrillActionFactory drillActionFactory;

        public DrillProcessManager(CellSetResource resource, ICellSetSnapshotProvider snapshotProvider, IDrillActionFactory drillActionFactory)
        {
            this.resource = resource;
            this.snapshotProvider = snapshotProvider;
            this.drillActionFactory = drillActionFactory;
        }

        /// <summary>
        /// Indexes the query's axes by the resource's MinorAxis value cast to int, so that value
        /// must be a valid axis position.
        /// </summary>
        private Pelvazo.Query.QueryParts.Axis MinorAxis => Query.Axes[(int)resource.MinorAxis];

        /// <summary>
        /// Returns the level of the member on the last hierarchy on the minor axis.
        /// e.g. "[Geography].[State]" for a [Geography].[State].&amp;[CA] member.
        /// </summary>
        private Pelvazo.Query.CubeModel.IPelvazoLevel MinorAxisLevel
        {
            get
            {
                var snapshot = snapshotProvider.GetSnapshot();
                if (snapshot == null)
                {
                    return null;
                }
                // Flattens the minor tuples of all cells, skips null members, and takes the first
                // member on the last minor-axis hierarchy; with no such member this is null.
                var firstMinorMember = snapshot.Cells.SelectMany(n => n.MinorTuple.Members).NotNull().FirstOrDefault(m => m.Hierarchy == LastMinorAxisHierarchy);
                // When no level is found for that member, it falls back to the lowest level of the
                // hierarchy.
                return CubeDefinition.GetLevelForMember(firstMinorMember) ?? LastMinorAxisLevel;
            }
        }

        /// <summary>
        /// Returns the level of lowest level on the last minor axis hierarchy.
        /// e.g. "[Geography].[City]" on a [Geography].[City].&amp;[124]
        /// </summary>
        private Pelvazo.Query.CubeModel.IPelvazoLevel LastMinorAxisLevel => CubeDefinition.GetLevels(LastMinorAxisHierarchy).LastOrDefault();

        /// <summary>
        /// Last hierarchy in the minor axis's dimensionality, or null when that axis has none;
        /// DrillDownOnHierarchy returns no action for null.
        /// </summary>
        private string LastMinorAxisHierarchy => MinorAxis.Dimensionality.LastOrDefault();

        private Pelvazo.Query.CubeModel.ICubeDefinition CubeDefinition => resource.CubeDef;

        private Pelvazo.Olap.Query.AnalysisQuery Query => resource.Query;

        /// <summary>
        /// Every hierarchy on every axis, in axis order, with no de-duplication.
        /// </summary>
        private IEnumerable<string> QueryDimensionality =>
            Query.Axes.SelectMany(a => a.Dimensionality);

        public IEnumerable<IDrillAction> DrillDown(IDataSelections selections)
        {
            if (!selections.AnythingSelected)
            {
                // we need to respect the user's historical behavior of clicking the row header on a drilled up tabular member to drill down.
                if (!QueryDimensionality.Any(IsDrilledUp))
                {
                    // With nothing drilled up, this drills one level deeper on the last minor-axis
                    // hierarchy, which yields nothing once that hierarchy is at its lowest level.
                    return DrillDownOnHierarchy(LastMinorAxisHierarchy);
                }

                // Otherwise every drilled-up hierarchy is unwrapped back to its earlier sets
                // instead of being drilled further.
                return Unwrap(QueryDimensionality.Where(
                    IsDrilledUp));
            }

            if (selections.OnlyHeadersSelected())
            {
                // Drills down on the last member of each selected header. Each hierarchy before it
                // in the first header's tuple is restricted to the members the headers carry
                // there. For example, selecting [USA, CA] drills into CA and restricts the country
                // hierarchy to USA.
                return DrillDownOnMembers(HeaderMembers(selections))
                    .Concat(RestrictHierarchies(
                        restrictions: HeaderTupleMembers(selections),
                        hierarchies: PrecedingHeaderHierarchies(selections)));
            }

            if (selections.OnlyCellsSelected())
            {
                // The cells' members on the last minor-axis hierarchy are drilled, and every other
                // query hierarchy is restricted to the cells' members on it, so the selected cells
                // keep their context.
                return DrillDownOnMembers(MembersFromLastHierarchyOfMinorAxis(selections))
                    .Concat(RestrictHierarchies(
                        restrictions: CellTupleMembers(selections),
                        hierarchies: AllHierarchiesExceptLastHierarchyOfMinorAxis()));
            }

            // Any other mix of selected headers and cells ends here.
            throw new DrillingException("Tried to drill down on an unsupported selection configuration",
                CellSetResourceText.Error_DrillDownOnCousins);
        }

        /// <summary>
        /// Cells alone are handled like an empty selection, so the selected cells do not choose
        /// what is drilled up.
        /// </summary>
        public IEnumerable<IDrillAction> DrillUp(IDataSelections selections)
        {
            if (!selections.AnythingSelected || selections.OnlyCellsSelected())
            {
                if (!QueryDimensionality.Any(IsDrilledDown))
                {
                    // With no hierarchy drilled down, the last minor-axis hierarchy moves up from
                    // the level found in the snapshot.
                    return DrillUpFromLevel(MinorAxisLevel);
                }

                // Otherwise every drilled-down hierarchy (drill down, drill on members or
                // restriction) is unwrapped, which undoes the drill instead of going a level
                // higher.
                return Unwrap(QueryDimensionality.Where(
                    IsDrilledDown));
            }

            if (selections.OnlyHeadersSelected())
            {
                // Only the first selected header's tuple is read, and its last hierarchy decides
                // between the two paths.
                var target = HeaderTupleHierarchies(selections).Last();
                if (!IsDrilledDown(target))
                {
                    return DrillUpFromLevel(HeaderLevel(selections));
                }

                // Unwraps only the drilled-down hierarchies of that header's tuple and leaves
                // other hierarchies as they are.
                return Unwrap(HeaderTupleHierarchies(selections).Where(IsDrilledDown));
            }

            throw new DrillingException("Tried to drill up on an unsupported selection configuration",
                CellSetResourceText.Error_DrillDownOnCousins);
        }

        private IEnumerable<IDrillAction> DrillDownOnHierarchy(string hierarchy)
        {
            if (hierarchy == null)
            {
                return Array.Empty<IDrillAction>();
            }

            EnsureNoMultiHierarchySets(hierarchy);
            // Yields an action only when the current level is above the lowest. If State has
            // LevelNumber 1 and City has 2, State against City gives one action, and City against
            // City gives none.
            return DrillDownOnHierarchyActions(MinorAxisLevel, LastMinorAxisLevel, hierarchy);
        }

        /// <summary>
        /// This is an iterator, so the level comparison runs only on enumeration; the caller's
        /// multi-hierarchy check has already run by then.
        /// </summary>
        private IEnumerable<DrillDownOnHierarchy> DrillDownOnHierarchyActions(Pelvazo.Query.CubeModel.IPelvazoLevel level, Pelvazo.Query.CubeModel.IPelvazoLevel lastLevel, string hierarchy)
        {
            if (level != null && lastLevel != null && level.LevelNumber < lastLevel.LevelNumber)
            {
                yield return drillActionFactory.DrillDownOnHierarchy(hierarchy);
            }
        }

        /// <summary>
        /// The members must be non-empty, because the hierarchy check reads the first one. All
        /// three checks run eagerly and throw before any action exists.
        /// </summary>
        private IEnumerable<IDrillAction> DrillDownOnMembers(IReadOnlyCollection<Pelvazo.Query.CubeModel.IPelvazoMember> members)
        {
            EnsureAreCousins(members);
            EnsureNoCalculatedMembers(members);
            EnsureNoMultiHierarchySets(members.First().Hierarchy);
            return DrillDownOnMembersActions(members);
        }

        private IEnumerable<IDrillAction> DrillDownOnMembersActions(IReadOnlyCollection<Pelvazo.Query.CubeModel.IPelvazoMember> members)
        {
            // Leaf members have no lower level, so they are dropped; every remaining member goes
            // into one action.
            var membersToDrill = DrillableMembers(members)
                .Where(m => !CubeDefinition.IsLeaf(m.UniqueName))
                .ToList();

            // An empty list produces no action at all instead of an empty drill.
            if (membersToDrill.Any())
            {
                yield return drillActionFactory.DrillDownOnMembers(membersToDrill);
            }
        }

        private IEnumerable<IDrillAction> RestrictHierarchies(IReadOnlyCollection<string> hierarchies, IEnumerable<Pelvazo.Query.CubeModel.IPelvazoMember> restrictions)
        {
            // Groups the usable restriction members by hierarchy. A hierarchy with no member gets
            // an empty group, and an empty group passes the cousin check.
            var membersByHierarchy = DrillableMembers(restrictions).ToLookup(m => m.Hierarchy);

            // Every hierarchy is checked up front, because the Select below is lazy and its
            // factory calls happen only on enumeration.
            foreach (var hierarchy in hierarchies)
            {
                EnsureAreCousins(membersByHierarchy[hierarchy].ToList());
                EnsureNoMultiHierarchySets(hierarchy);
            }

            // Produces one restriction action per hierarchy, in the order given.
            return hierarchies.Select(h => drillActionFactory.RestrictHierarchy(membersByHierarchy[h].ToList()));
        }

        /// <summary>
        /// Drops duplicates, blank members, and members whose hierarchy is not in the query.
        /// </summary>
        private IEnumerable<Pelvazo.Query.CubeModel.IPelvazoMember> DrillableMembers(IEnumerable<Pelvazo.Query.CubeModel.IPelvazoMember> members) =>
            members
                .Distinct()
                .Where(m => !Pelvazo.XpressionGrid.PartialTupleTreeNodeInfo.IsBlankMember(m.UniqueName))
                .Where(m => QueryDimensionality.Contains(m.Hierarchy));

        private IEnumerable<IDrillAction> DrillUpFromLevel(Pelvazo.Query.CubeModel.IPelvazoLevel level)
        {
            // Level 0 has nothing above it, so it produces no action, and a null level produces
            // none either.
            if (level != null && level.LevelNumber > 0)
            {
                // This check runs only when the sequence is enumerated, so it throws at that point
                // and not when DrillUp returns.
                EnsureNoMultiHierarchySets(level.HierarchyUniqueName);
                yield return drillActionFactory.DrillUpFromLevel(level);
            }
        }

        private IEnumerable<IDrillAction> Unwrap(IEnumerable<string> hierarchies)
        {
            // Lazy: the factory is called once per hierarchy as the caller enumerates.
            var result = hierarchies.Select(h => drillActionFactory.UnwrapHierarchy(h));
            return result;
        }

        private static void EnsureAreCousins(IReadOnlyCollection<Pelvazo.Query.CubeModel.IPelvazoMember> members)
        {
            // Every member must match the first member's hierarchy and LNum; an empty collection
            // passes.
            if (members.Any(m => m.Hierarchy != members.First().Hierarchy || m.LNum != members.First().LNum))
            {
                throw new DrillingException("Tried to drill down on members from different hierarchies or levels",
                    CellSetResourceText.Error_DrillDownOnCousins);
            }
        }

        private static void EnsureNoCalculatedMembers(IReadOnlyCollection<Pelvazo.Query.CubeModel.IPelvazoMember> drillMembers)
        {
            // Members of type QueryMember are treated as calculated and rejected.
            if (drillMembers.Any(member => member is Pelvazo.Olap.Query.QueryMember))
            {
                throw new DrillingException("Tried to drill down on a calculated member",
                    CellSetResourceText.Error_DrillDownOnCalculatedMembers);
            }
        }

        private void EnsureNoMultiHierarchySets(string hierarchy)
        {
            // Throws unless at least one axis has a set that GetSetsWithSingleHierarchy returns
            // for this hierarchy.
            if (Query.Axes.None(a => a.Sets.GetSetsWithSingleHierarchy(hierarchy).Any()))
            {
                throw new DrillingException("Tried to drill up/down on multi-hierarchy tabs",
                    CellSetResourceText.Error_MultipleHierarchyTabs);
            }
        }

        private bool IsDrilledUp(string hierarchy)
        {
            return IsDrilled(hierarchy, new[] { Pelvazo.Query.SystemResources.DrillUp });
        }

        private bool IsDrilledDown(string hierarchy)
        {
            // The three downward templates all count, so a restricted hierarchy is also treated as
            // drilled down and gets unwrapped by DrillUp.
            return IsDrilled(hierarchy, new[] { Pelvazo.Query.SystemResources.DrillDown, Pelvazo.Query.SystemResources.DrillDownOnMembers, Pelvazo.Query.SystemResources.DrillDownRestriction });
        }

        private bool IsDrilled(string hierarchy, IEnumerable<Guid> drillTemplates)
        {
            // Gathers this hierarchy's single-hierarchy sets from all axes and reduces them with
            // SingleOrDefaultIfMore.
            var singleHierarchySet = Query.Axes
                .SelectMany(a => a.Sets.GetSetsWithSingleHierarchy(hierarchy))
                .SingleOrDefaultIfMore();

            // The hierarchy counts as drilled when that set is an instance of any of the given
            // system templates.
            return drillTemplates.Any(t => singleHierarchySet.IsSystemTemplate(t));
        }

        /// <summary>
        /// Hierarchies before the last one in the first header's tuple; these are restricted while
        /// the last one is drilled.
        /// </summary>
        private static IReadOnlyCollection<string> PrecedingHeaderHierarchies(IDataSelections selections) =>
            HeaderTupleHierarchies(selections).SkipLast(1).ToList();
        
        private static IEnumerable<string> HeaderTupleHierarchies(IDataSelections selections) =>
            selections.NodeAndHeaderAddresses.First().Tuple.Dimensionality;

        private Pelvazo.Query.CubeModel.IPelvazoLevel HeaderLevel(IDataSelections selections) =>
            CubeDefinition.GetLevelForMember(HeaderMembers(selections).First());

        private IReadOnlyCollection<string> AllHierarchiesExceptLastHierarchyOfMinorAxis()
        {
            // Except also removes duplicate hierarchies from the result.
            return QueryDimensionality.Except(LastMinorAxisHierarchy.ToEnumerableOrEmpty()).ToList();
        }

        private IReadOnlyCollection<Pelvazo.Query.CubeModel.IPelvazoMember> MembersFromLastHierarchyOfMinorAxis(IDataSelections selections)
        {
            return CellTupleMembers(selections)
                .Where(m => m.Hierarchy == LastMinorAxisHierarchy)
                .Distinct()
                .ToList();
        }

        private static IEnumerable<Pelvazo.Query.CubeModel.IPelvazoMember> HeaderTupleMembers(IDataSelections selections) =>
            selections.NodeAndHeaderAddresses.SelectMany(h => h.Tuple.Members);
        
        private static IReadOnlyCollection<Pelvazo.Query.CubeModel.IPelvazoMember> HeaderMembers(IDataSelections selections)
        {
            // Takes the innermost member of each header tuple, for example CA in [USA, CA].
            return selections.NodeAndHeaderAddresses.Select(h => h.Tuple.Members.Last()).ToList();
        }

        private static IEnumerable<Pelvazo.Query.CubeModel.IPelvazoMember> CellTupleMembers(IDataSelections selections) =>
            selections.CellTuples.SelectMany(t => t.Members);
    }
}
