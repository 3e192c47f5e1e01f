/*
 * Turns the user's selected column header nodes, row header nodes and cells of an analysis query
 * into custom sets that can be used as filters or as a selection set. Each node or cell tuple
 * becomes a SelectionTuple. Its members are matched to the rows or columns axis, and each member
 * becomes a set component: a cube member, a measure, a cloned query part or a reference to one.
 * The component then gets a caption. The results are wrapped in captioned custom sets, and header
 * sets are checked for matching dimensionality. The two-argument constructor leaves the three
 * selection properties null, so they must be assigned, for example through PopulateSelections,
 * before anything is built. PromoteSingleAxisCellsToRowOrColumnNodes rewrites those properties and
 * therefore has to run after they are populated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.XpressionGrid;
using ISet = Pelvazo.Query.QueryParts.ISet;
using QueryText = GarmeFen.Resources.Query.QueryText;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// Builds selection sets from the selected column nodes, row nodes and cells.
    /// </summary>
    public class CellSetSelectionSetBuilder
    {
        /// <summary>
        /// Supplies the axes used to place hierarchies, the query parts behind query members, and
        /// the query used when cloning or captioning components.
        /// </summary>
        private readonly AnalysisQuery query;
        /// <summary>
        /// Passed to the cube definition factory and to the drill-through snapshot helper.
        /// </summary>
        private readonly ICubeConnectionInfo connection;

        /// <summary>
        /// IncludeMeasureCaptions is not set here, so it stays false and measure captions are
        /// dropped unless a caller enables it.
        /// </summary>
        public CellSetSelectionSetBuilder(AnalysisQuery query, ICubeConnectionInfo connection) {
            this.query = query;
            this.connection = connection;
            ForExternalUse = true;
            IncludeMeasures = true;
        }

        public IEnumerable<INodeAddress> SelectedColumnNodes { get; set; }
        public IEnumerable<INodeAddress> SelectedRowNodes { get; set; }
        public IEnumerable<IPelvazoTuple> SelectedCells { get; set; }

        /// <summary>
        /// When true, query members are cloned for use outside this query instead of referenced,
        /// and the drill-through time context may be snapshotted.
        /// </summary>
        public bool ForExternalUse { private get; set; }

        /// <summary>
        /// Only BuildSelectionSet reads this; when false it strips top-level measures from the
        /// result, while BuildSelectionFilters ignores it.
        /// </summary>
        public bool IncludeMeasures { private get; set; }

        /// <summary>
        /// Whether to include the captions of any measures in the selection sets we build.
        /// </summary>
        public bool IncludeMeasureCaptions { private get; set; }

        /// <summary>
        /// When a subclass returns true, a hierarchy whose member is missing or carries a summary
        /// unique name gets a SummaryTotal over that hierarchy instead of a drill on the member.
        /// </summary>
        protected virtual bool ExpandSummaryMembers
        {
            get { return false; }
        }

        private ICubeDefinition CubeDef
        {
            // Asks the factory again on every access, and BuildReference and IsValidCubeMember
            // read it once per member.
            get { return CubeDefinitionFactory.GetCubeDef(connection); }
        }

        public CellSetSelectionSetBuilder(CellSetResource resourceInstance) : this(resourceInstance.Query, resourceInstance.Connection) {
            // Empty sequences rather than null let the build methods enumerate and call None()
            // before PopulateSelections runs.
            SelectedColumnNodes = SelectedRowNodes = Enumerable.Empty<NodeAddress>();
            SelectedCells = Enumerable.Empty<PelvazoTuple>();
        }

        /// <summary>
        /// Only one kind of selection may be present. With no header nodes the cells are used, even
        /// if that yields an empty list. With header nodes and no cells the headers are used.
        /// Having both throws.
        /// </summary>
        public SetList BuildSelectionFilters() {
            if (SelectedColumnNodes.None() && SelectedRowNodes.None()) {
                return new SetList(BuildCellSelectionSets());
            }
            if (SelectedCells.None()) {
                return new SetList(BuildHeaderSets());
            }
            throw new FilterByCalculationException(CalculationFilterErrorCode.SetTranslationResultsInDimensionalityConflict, "The selected headers and cells do not match on dimensionality.");
        }

        /// <summary>
        /// Unlike BuildSelectionFilters, this accepts headers and cells together and concatenates
        /// them. The header dimensionality check in BuildHeaderSets still applies.
        /// </summary>
        public SetList BuildSelectionSet() {
            var headerSets = BuildHeaderSets();
            var cellSelectionSets = BuildCellSelectionSets();
            var result = new SetList(headerSets.Concat(cellSelectionSets));
            if (!IncludeMeasures) {
                TopLevelMeasureRemover.Apply(result);
            }
            return result;
        }

        private IEnumerable<ISet> BuildHeaderSets() {
            // ToList forces every header to be converted now, so the dimensionality check below
            // sees all of them before any set is wrapped.
            var result =
                SelectedColumnNodes.Concat(SelectedRowNodes)
                                   .Where(n => IsValidSelectionSetTuple(n.Tuple))
                                   .Select(sn => BuildSelectionSetList(sn.Tuple.Members))
                                   .ToList();
            // Headers must agree on their hierarchy combination. For example, one header on [Date]
            // and another on [Product] form two dimensionality groups and throw.
            if (result.Select(ssl => ssl.SetList).GroupByDimensionality().CountExceeds(1)) {
                throw new FilterByCalculationException(CalculationFilterErrorCode.SetTranslationResultsInDimensionalityConflict, "The selected headers do not match on dimensionality.");
            }
            return result.Select(CreateSelectionCustomSet);
        }

        private IEnumerable<ISet> BuildCellSelectionSets() {
            return BuildCellSelectionTuples().Select(WrapSelectionTupleInCustomSet);
        }

        private IEnumerable<SelectionTuple> BuildCellSelectionTuples() {
            // Cells containing a real blank member are dropped first. Only then are placeholder
            // members stripped from the cells that remain.
            return StripBlankNodePlaceHolder(ValidSelectionSetCells).Select(cellTuple => GetSelectionTuple(cellTuple.Members));
        }

        /// <summary>
        /// Blank node placeholders might be part of the tuple with other, valid members. We just want to strip the
        /// blank members from the tuple so that we only use the valid members in the tuple for filtering.
        /// </summary>
        private static IEnumerable<IPelvazoTuple> StripBlankNodePlaceHolder(IEnumerable<IPelvazoTuple> cells) {
            // Except also removes duplicate members from the tuple, because LINQ's Except yields
            // distinct elements.
            return cells.Select(c => StripMembersFromTuple(c, PartialTupleTreeNodeInfo.PlaceholderMember.ToEnumerable()));
        }

        private IEnumerable<IPelvazoTuple> ValidSelectionSetCells
        {
            get { return SelectedCells.Where(IsValidSelectionSetTuple); }
        }

        private static PelvazoTuple StripMembersFromTuple(IPelvazoTuple tuple, IEnumerable<PelvazoMember> membersToExclude) {
            return new PelvazoTuple(tuple.Members.Except(membersToExclude));
        }

        private static bool IsValidSelectionSetTuple(IPelvazoTuple tuple) {
            // Placeholder blanks are tolerated here because they are stripped later; any other
            // blank member makes the whole tuple unusable for filtering.
            return tuple.Members.None(m => PartialTupleTreeNodeInfo.IsBlankMember(m.UniqueName) && !PartialTupleTreeNodeInfo.IsPlaceholderMember(m.UniqueName));
        }

        private SelectionSetList BuildSelectionSetList(IEnumerable<IPelvazoMember> members) {
            var selectionTuple = GetSelectionTuple(members);
            return new SelectionSetList {
                SetList = new SetList(selectionTuple.Members.Select(m => new SetComponentContainerSet(m.Member))),
                Caption = selectionTuple.Caption
            };
        }

        /// <summary>
        /// setComponentsInSet is shared by all members of this one tuple, so a query part reached
        /// through two hierarchies contributes only once. Members that are rejected come back as
        /// null and are removed by NotNull.
        /// </summary>
        private SelectionTuple GetSelectionTuple(IEnumerable<IPelvazoMember> members) {
            var pelvazoMembers = members.ToList();
            var setComponentsInSet = new HashSet<Guid>();
            return new SelectionTuple(
                pelvazoMembers.Select(m => m.Hierarchy)
                          .ToList()
                          .Select(GetContainingAxis)
                          .Dimensionality()
                          .Select(h => {
                              // SingleOrDefault throws if the tuple holds two members of the same
                              // hierarchy, and yields null when the tuple has no member for that
                              // hierarchy.
                              var member = pelvazoMembers.SingleOrDefault(m => m.Hierarchy == h);

                              // With ExpandSummaryMembers false every hierarchy takes the normal
                              // path. With it true, only a present, non-summary member does.
                              if (!ExpandSummaryMembers || (member != null && !member.UniqueName.IsSummaryUniqueName())) {
                                  return BuildSelectionMember(member, setComponentsInSet);
                              }
                              else {
                                  // Can't do a drill on the summary unique name, need to get the SummaryTotal of the summary member
                              return GetQueryMemberForSummary(GetContainingAxis(h), h);
                                  }
                              })
                          .NotNull());
        }

        /// <summary>
        /// Extracts the hierarchy's sets from the axis and wraps them in a SummaryTotal, giving a
        /// set component that stands in for the summary member. No caption is set.
        /// </summary>
        private static SelectionMember GetQueryMemberForSummary(Axis axis, string hierarchy) {
            return new SelectionMember(SystemTemplate.SummaryTotal(new SetList(new ISet[] {
                                               SystemTemplate.ExtractHierarchy(axis.Sets, new Hierarchy(hierarchy))
                                           }), hierarchy.ToEnumerable()).ToSetComponent()
        );
        }

        /// <summary>
        /// A hierarchy that is not on the rows axis is treated as a columns hierarchy, even if the
        /// columns axis does not contain it either.
        /// </summary>
        private Axis GetContainingAxis(string hierarchy) {
            if (!query.RowsAxis.Dimensionality.Contains(hierarchy)) {
                return query.ColumnsAxis;
            }
            return query.RowsAxis;
        }

        private SetTemplateInstance WrapSelectionTupleInCustomSet(SelectionTuple tuple) {
            return CreateSelectionCustomSet(new SelectionSetList {
                SetList = new SetList(tuple.Members.Select(s => new SetComponentContainerSet(s.Member))),
                Caption = tuple.Caption
            });
        }

        private SetTemplateInstance CreateSelectionCustomSet(SelectionSetList selection) {
            // The drill-through snapshot is taken only when the set is for external use and the
            // switch is enabled; otherwise the set list is wrapped unchanged.
            return Pelvazo.Query.QueryParts.QueryPart.WrapInCustomSet(ForExternalUse && ResourceSwitch.ProvideTimeContextOnDrillThrough.Enabled
                                                         ? QueryHelper.TrySnapshotContextAndExpandFiltersForDrillThrough(connection, selection.SetList)
                                                         : selection.SetList, new Core.Localization.LocalizableString(selection.Caption));
        }

        private SelectionMember BuildSelectionMember(IPelvazoMember pelvazoMember, HashSet<Guid> setComponentsInSet) {
            var pelvazoQueryMember = pelvazoMember as Pelvazo.Olap.Query.QueryMember;
            // Query members are resolved through this query's parts; every other member is
            // resolved against the cube definition.
            return pelvazoQueryMember == null
                       ? BuildCubeMemberSelectionMember(pelvazoMember)
                       : BuildQueryMemberSelectionMember(pelvazoQueryMember, setComponentsInSet);
        }

        private SelectionMember BuildQueryMemberSelectionMember(Pelvazo.Olap.Query.QueryMember queryMember, HashSet<Guid> setComponentsInSet) {
            // A summary unique name becomes a plain Member without a caption, and it skips the
            // duplicate check.
            if (queryMember.UniqueName.IsSummaryUniqueName()) {
                return new SelectionMember(new Member(queryMember.UniqueName));
            }
            var setComponent = GetQueryMemberSetComponent(queryMember);
            // Set.Add both tests and records the Guid, so a second member backed by the same
            // component is rejected. The null test must come first so that Add is never reached
            // with a null component.
            if (SetComponentIsInvalid(setComponent, setComponentsInSet)){
                return null;
            }
            return new SelectionMember {
                                           Member = ForExternalUse ? BuildClone(setComponent) : BuildReference(setComponent),
                                           Caption = GetMemberCaption(queryMember, setComponent.Name?.Value)
                                       };
        }

        private ISetComponent GetQueryMemberSetComponent(Pelvazo.Olap.Query.QueryMember queryMember) {
            var queryPart = query.FindQueryPart(queryMember.SourceQueryPartId);
            // If the source part is not itself a set component, its first ancestor is tried; if
            // that is not one either, the result is null and the member is later skipped.
            return (queryPart as ISetComponent) ?? query.GetAncestry(queryPart.Guid).FirstOrDefault() as ISetComponent;
        }

        private static bool SetComponentIsInvalid(ISetComponent setComponent, HashSet<Guid> setComponentsInSet) {
            return setComponent == null || !setComponentsInSet.Add(setComponent.Guid) || setComponent is MemberProperty;
        }

        private ISetComponent BuildClone(ISetComponent setComponent) {
            return setComponent.CloneForExternalUse(query);
        }

        private ISetComponent BuildReference(ISetComponent setComponent) {
            // The reference template is captioned from the referenced component. It also copies
            // that component's dimensionality, so it occupies the same hierarchies as the
            // component it points to.
            var result = (MemberTemplateInstance) SystemResources.ReferenceMember.CreateTemplateInstance();
            result.SetInstanceValue("@ReferenceMember", new ReferenceMember(setComponent));
            result.Name = new Core.Localization.LocalizableString(QueryText.Reference_To.FormatLocal(setComponent.GetCaption(CubeDef, query)));
            result.Dimensionality.AddRange(setComponent.Dimensionality);
            return result;
        }

        private SelectionMember BuildCubeMemberSelectionMember(IPelvazoMember pelvazoMember) {
            if (!IsValidCubeMember(pelvazoMember)) {
                return null;
            }
            return new SelectionMember {
                                           Member = CubeMemberSetComponent(pelvazoMember),
                                           Caption = GetMemberCaption(pelvazoMember, pelvazoMember.Caption)
                                       };
        }

        private static ISetComponent CubeMemberSetComponent(IPelvazoMember pelvazoMember) {
            // Members of the [Measures] hierarchy become Measure components, and all other members
            // become Member components tied to their hierarchy.
            return pelvazoMember.Hierarchy == "[Measures]"
                       ? (ISetComponent) new Measure(pelvazoMember.UniqueName) 
                       : new Member(pelvazoMember.UniqueName, pelvazoMember.Hierarchy);
        }
        
        /// <summary>
        /// Verify before creating the SelectionMember that the name identifies a member (rather than level or dimension) on the cube.
        /// </summary>
        private bool IsValidCubeMember(IPelvazoMember pelvazoMember) {
            // A missing cube definition or member yields null here, so either case counts as
            // invalid and the member is dropped.
            return CubeDef?.GetMember(pelvazoMember?.UniqueName) != null;
        }

        private string GetMemberCaption(IPelvazoMember member, string preferredCaption) {
            // Measure captions are suppressed unless IncludeMeasureCaptions is set; other members
            // always keep the preferred caption, even if it is null.
            if (!IncludeMeasureCaptions && member.IsMeasure()) {
                return null;
            }
            return preferredCaption;
        }

        /// <summary>
        /// When we copy from a single-axis query, the caller doesn't have enough information to distinguish between a row
        /// header and a row cell. We promote any populated cells we receive from a single-axis query to row or column
        /// header nodes so that we use them if either the rows or columns are being extracted.
        /// </summary>
        public void PromoteSingleAxisCellsToRowOrColumnNodes() {
            // Queries that use both axes keep their cells as cells.
            if (!query.IsRowsOnly && !query.IsColumnsOnly) {
                return;
            }
            // The cell query captures the current SelectedCells sequence now, so emptying the
            // property below does not empty these addresses, which are enumerated lazily later.
            var nodeAddresses = CreateNodeAddressesForPopulatedCellsOnSingleAxisQuery();
            if (query.IsRowsOnly) {
                SelectedRowNodes = SelectedRowNodes.Concat(nodeAddresses);
            }
            else if (query.IsColumnsOnly) {
                SelectedColumnNodes = SelectedColumnNodes.Concat(nodeAddresses);
            }
            // Clearing cells makes BuildSelectionFilters take the header path instead of throwing
            // because headers and cells are both present.
            SelectedCells = Enumerable.Empty<IPelvazoTuple>();
        }

        private IEnumerable<NodeAddress> CreateNodeAddressesForPopulatedCellsOnSingleAxisQuery() {
            // A cell with one blank member, such as [A] plus a blank, becomes a node address
            // holding only [A]. A cell with two or more blank members is dropped.
            return SelectedCells.Where(IsNotBlankCellOnSingleAxisQuery)
                                .Select(t => new PelvazoTuple(t.Members.Where(m => !IsBlank(m))))
                                .Select(t => new NodeAddress(t, false));
        }

        private static bool IsNotBlankCellOnSingleAxisQuery(IPelvazoTuple tuple) {
            return !tuple.Members.Where(IsBlank).CountExceeds(1);
        }

        private static bool IsBlank(IPelvazoMember m) {
            return PartialTupleTreeNodeInfo.IsBlankMember(m.UniqueName);
        }

        /// <summary>
        /// Replaces all three selections, discarding anything assigned or promoted earlier, so
        /// promotion has to run after this call.
        /// </summary>
        public void PopulateSelections(IDataSelections selections) {
            SelectedColumnNodes = selections.SelectedColumnNodes;
            SelectedRowNodes = selections.SelectedRowNodes;
            SelectedCells = selections.CellTuples;
        }
    }
}
