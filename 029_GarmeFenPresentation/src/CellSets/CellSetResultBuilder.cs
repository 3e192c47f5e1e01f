using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Text;
using Pelvazo.XpressionGrid;
using ISet = Pelvazo.Query.QueryParts.ISet;

namespace GarmeFen.Presentation.CellSets
{
    /// <summary>
    ///     Builds the JSON-serializable results a viewer renders from a <see cref="CellSetSnapshot" />
    ///     or from a cell set resource's own slicer configuration.
    /// </summary>
    /// <remarks>
    ///     The result DTOs' position arrays carry indices into their hierarchy and member arrays;
    ///     hierarchies referenced only by unique name that the cube definition does not know are
    ///     minted as placeholders.
    /// </remarks>
    [InstancePerDependency(As = new[] { typeof(ICellSetResultBuilder) })]
    public partial class CellSetResultBuilder : ICellSetResultBuilder
    {
        /// <summary>
        ///     The empty string - the value an absent theme component or style evaluates to.
        /// </summary>
        private const string Empty = "";

        /// <summary>
        ///     The colour keyword for "no background".
        /// </summary>
        private const string Transparent = "transparent";

        private readonly IThemeManagerFactory themeManagerFactory;
        private readonly ExcelFormatProvider excelFormatProvider;
        private readonly IOnDemandRefreshAnalyticsService onDemandRefreshAnalyticsService;
        private readonly IAmoDataManagerFactory amoDataManagerFactory;
        private readonly IUserProvider userProvider;
        private readonly ISecurityService securityService;
        private readonly IOnDemandRefreshLicenseEvaluator onDemandRefreshLicenseEvaluator;

        /// <param name="themeManagerFactory">Builds the <see cref="IThemeManager" /> the cell styles evaluate their theme component keys against.</param>
        /// <param name="excelFormatProvider">Converts a cell's content to its Excel number format string.</param>
        /// <param name="onDemandRefreshAnalyticsService">The on-demand refresh analytics service.</param>
        /// <param name="amoDataManagerFactory">
        ///     Builds the per-connection <see cref="IAmoDataManager" /> the result's cube info reads
        ///     the cube's last-updated timestamp from.
        /// </param>
        /// <param name="userProvider">The user provider.</param>
        /// <param name="securityService">The security service.</param>
        /// <param name="onDemandRefreshLicenseEvaluator">The on-demand refresh license evaluator.</param>
        public CellSetResultBuilder(
            IThemeManagerFactory themeManagerFactory,
            ExcelFormatProvider excelFormatProvider,
            IOnDemandRefreshAnalyticsService onDemandRefreshAnalyticsService,
            IAmoDataManagerFactory amoDataManagerFactory,
            IUserProvider userProvider,
            ISecurityService securityService,
            IOnDemandRefreshLicenseEvaluator onDemandRefreshLicenseEvaluator)
        {
            this.themeManagerFactory = themeManagerFactory;
            this.excelFormatProvider = excelFormatProvider;
            this.onDemandRefreshAnalyticsService = onDemandRefreshAnalyticsService;
            this.amoDataManagerFactory = amoDataManagerFactory;
            this.userProvider = userProvider;
            this.securityService = securityService;
            this.onDemandRefreshLicenseEvaluator = onDemandRefreshLicenseEvaluator;
        }

        /// <summary>
        ///     Builds a <see cref="CellSetResult" /> from a cell set snapshot.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot.</param>
        /// <param name="options">Which slices of the DTO to include and how to render the cell values.</param>
        /// <param name="requestId">The request's id.</param>
        /// <returns>The result DTO.</returns>
        public CellSetResult Build(CellSetSnapshot snapshot, CellSetResultOptions options, string requestId)
        {
            ICubeDefinition cubeDefinition = snapshot.ResourceInstance.CubeDef;

            IEnumerable<IPelvazoMember> axisMembers = AxisMembers(snapshot);
            // Slicer members are gathered only when slicers are requested. Slicers below runs only
            // then too, so its member lookups are covered.
            IEnumerable<IPelvazoMember> slicerMembers = options.IncludeSlicers ? SlicerMembers(snapshot) : [];
            // The order here fixes the member indices: axis members first, then slicer, expanded
            // and collapsed ones. Distinct keeps the first occurrence, so a member found in
            // several sources keeps its axis position. Every memberIndex lookup below (headers,
            // slicers, expand/collapse) needs its member to be in this array.
            IPelvazoMember[] members = axisMembers
                .Concat(slicerMembers)
                .Concat(ExpandedMembers(snapshot))
                .Concat(CollapsedMembers(snapshot))
                .NotNull()
                .Distinct()
                .ToArray();

            // Every hierarchy a member, a row hierarchy header, an expanded level or (for design
            // requests) a filter references, followed by the slicers' hierarchies.
            IEnumerable<IPelvazoHierarchy> referencedHierarchies = members
                .Select(m => m.Hierarchy)
                .NotNull()
                .Concat(snapshot.RowHierarchies.Select(h => h.NodeValue.Member.UniqueName))
                .Concat(snapshot.ResourceInstance.Expansions
                    .Flatten()
                    .OfType<ExpandedLevel>()
                    .Select(e => e.Hierarchy))
                .Concat(options is { IncludeSlicers: true, ForDesign: true }
                    ? snapshot.ResourceInstance.Filters.ForConnection(snapshot.ResourceInstance.Connection).Dimensionality
                    : [])
                .Distinct()
                .Select(h => cubeDefinition.GetHierarchy(h) ?? UnknownHierarchy(h));
            // Unique names were deduplicated before being resolved, so each unknown name yields
            // one placeholder. Slicer hierarchies are already resolved objects and come after the
            // referenced ones, so their indices follow.
            IEnumerable<IPelvazoHierarchy> slicerHierarchies = options.IncludeSlicers
                ? snapshot.ResourceInstance.Slicers.SliceGroups.SelectMany(sg => sg.DimensionalityHierarchies)
                : [];
            // Union drops a slicer hierarchy equal to one already referenced, leaving one entry
            // and one index per hierarchy.
            IPelvazoHierarchy[] hierarchies = referencedHierarchies.Union(slicerHierarchies).ToArray();
            // Both lookups map an object to its array position. The entry arrays must be built
            // from these same arrays in this order, or the shipped indices point at the wrong
            // entries.
            Dictionary<IPelvazoHierarchy, int> hierarchyIndex = Index(hierarchies);
            Dictionary<IPelvazoMember, int> memberIndex = Index(members);

            CellSetHierarchy[] hierarchyEntries = hierarchies.Select(h =>
                    new CellSetHierarchy(h.UniqueName, h.Caption, h.LevelCount))
                .ToArray();
            // A member with no hierarchy gets hierarchy index -1 and keeps its full unique name.
            // Any other member's hierarchy must be in hierarchyIndex, and its name loses the
            // leading hierarchy name and dot. Example: "[Date].[Year].&[2020]" in "[Date].[Year]"
            // becomes "&[2020]".
            CellSetMemberInfo[] memberEntries = MemberInfo(members, hierarchyIndex);

            CellSetHierarchyHeader[] rowHierarchies = snapshot.RowHierarchies.Select(h =>
                {
                    // The key is a fresh hierarchy carrying only the unique name, so the lookup
                    // depends on hierarchy equality going by unique name. The row hierarchies'
                    // unique names were fed into referencedHierarchies, which is what puts an
                    // entry here for each of them.
                    int hierarchy = hierarchyIndex[new PelvazoHierarchy { UniqueName = h.NodeValue.Member.UniqueName }];
                    return new CellSetHierarchyHeader(
                        hierarchy,
                        h.NodeValue.Caption == hierarchyEntries[hierarchy].Caption ? null : h.NodeValue.Caption);
                })
                .ToArray();

            // The grid is built once and feeds both the format table and the wire grid, so both
            // see the same format strings.
            List<List<FormattedCell>> formattedCells = this.FormattedCellGrid(snapshot, options.NumberFormatting);
            // Formats are ordered by how many cells use them. Ties keep the order in which each
            // format first occurs in row-major order, because GroupBy keeps first-occurrence order
            // and OrderByDescending is a stable sort.
            string[] numberFormats = NumberFormats(formattedCells);

            CellSetResource instance = snapshot.ResourceInstance;

            return new CellSetResult(
                instance.Id,
                requestId,
                instance.Name.DefaultCultureValue,
                instance.Connection?.DatabaseName,
                hierarchyEntries,
                memberEntries,
                rowHierarchies,
                MemberTree(instance, snapshot.ColumnTree.Root.Children, memberIndex, false) ?? [],
                MemberTree(instance, snapshot.RowTree.Root.Children, memberIndex, true) ?? [],
                ResultCellGrid(formattedCells, numberFormats),
                numberFormats,
                HasOnDemandRefreshSupport(instance),
                options.IncludeSlicers ? Slicers(instance, cubeDefinition, hierarchyIndex, memberIndex, options.ForDesign) : null,
                ExpandsAndCollapses(instance, hierarchyIndex, memberIndex),
                Ordering(instance),
                this.Formatting(instance, snapshot.RowHierarchies.ToList(), memberIndex),
                null,
                null,
                null,
                this.CubeInfo(snapshot)
            );
        }

        /// <summary>
        ///     Builds a <see cref="SlicerExpandResult" /> from a query's one-tuple-per-row result -
        ///     the last member of each tuple is the row's member.
        /// </summary>
        /// <param name="resource">The cell set resource.</param>
        /// <param name="hierarchy">The hierarchy's unique name.</param>
        /// <param name="result">The query response tuples.</param>
        /// <returns>The result DTO.</returns>
        public SlicerExpandResult ExpandResult(
            CellSetResource resource,
            string hierarchy,
            IReadOnlyCollection<PelvazoTuple> result)
        {
            ICubeDefinition cubeDefinition = resource.CubeDef;

            // This is a one-element list holding the requested hierarchy, or an Unknown
            // placeholder when the cube definition lacks it. Its index is always 0.
            List<IPelvazoHierarchy> hierarchies = hierarchy
                .ToEnumerable()
                .Select(h => cubeDefinition.GetHierarchy(h) ?? UnknownHierarchy(h))
                .ToList();

            Dictionary<IPelvazoHierarchy, int> hierarchyIndex = Index(hierarchies);
            CellSetHierarchy[] hierarchyEntries = hierarchies
                .Select(h => new CellSetHierarchy(h.UniqueName, h.Caption, h.LevelCount))
                .ToArray();

            // Only the last member of each tuple ships, and MemberInfo resolves its hierarchy in a
            // one-entry index. That member must therefore belong to the requested hierarchy or
            // have none, or the lookup throws KeyNotFoundException. A tuple with no members makes
            // Last throw InvalidOperationException.
            IEnumerable<IPelvazoMember> rowMembers = result.Select(t => t.Members.Last());

            return new SlicerExpandResult(
                resource.Id,
                hierarchyEntries,
                MemberInfo(rowMembers, hierarchyIndex),
                null);
        }

        /// <summary>
        ///     Builds a <see cref="SlicerDataResult" /> from the cell set resource's own slicer
        ///     configuration. For design requests the hidden slicers over the filters'
        ///     dimensionality are included too.
        /// </summary>
        /// <param name="resource">The cell set resource.</param>
        /// <param name="requestId">The request's id.</param>
        /// <param name="forDesign">Whether the caller is the design surface.</param>
        /// <returns>The result DTO.</returns>
        public SlicerDataResult BuildSlicerData(CellSetResource resource, string requestId, bool forDesign)
        {
            ICubeDefinition cubeDefinition = resource.CubeDef;

            // Nulls and duplicates are removed before indexing, so each member has one entry and
            // one index.
            List<IPelvazoMember> members = SlicerMembers(resource).NotNull().Distinct().ToList();
            IEnumerable<IPelvazoHierarchy> visibleHierarchies = resource.Slicers.SliceGroups
                .SelectMany(sg => sg.DimensionalityHierarchies);
            // Only design requests add the filters' hierarchies. The hidden slicers look their
            // last dimensionality hierarchy up in this index.
            IEnumerable<IPelvazoHierarchy> hiddenHierarchies = forDesign
                ? resource.Filters.ForConnection(resource.Connection).Dimensionality
                    .Select(h => cubeDefinition.GetHierarchy(h) ?? UnknownHierarchy(h))
                : [];

            // Visible hierarchies come first and hidden ones after. The list is not deduplicated,
            // and Index maps a repeated hierarchy to its last position.
            List<IPelvazoHierarchy> hierarchyList = visibleHierarchies
                .Concat(hiddenHierarchies)
                .ToList();

            Dictionary<IPelvazoHierarchy, int> hierarchyIndex = Index(hierarchyList);
            Dictionary<IPelvazoMember, int> memberIndex = Index(members);

            CellSetHierarchy[] hierarchyEntries = hierarchyList
                .Select(h => new CellSetHierarchy(h.UniqueName, h.Caption, h.LevelCount))
                .ToArray();

            CellSetMemberInfo[] memberEntries = MemberInfo(members, hierarchyIndex);

            // Slicers returns null when there are none, and the result always carries an array.
            CellSetSlicer[] slicers = Slicers(resource, cubeDefinition, hierarchyIndex, memberIndex, forDesign) ?? [];

            return new SlicerDataResult(resource.Id, requestId, hierarchyEntries, memberEntries, slicers, null);
        }

        /// <summary>
        ///     Indexes a collection by each non-null element's position.
        /// </summary>
        /// <param name="list">The elements. May be empty.</param>
        /// <returns>The element-to-index lookup.</returns>
        private static Dictionary<T, int> Index<T>(IReadOnlyCollection<T> list) where T : class
        {
            Dictionary<T, int> index = new();
            // Here i counts only the non-null elements, so indices equal array positions only for
            // collections without nulls. The entry arrays built beside these lookups rely on that.
            // A repeated element maps to its last position.
            list.NotNull().ForEach((val, i) => index[val] = i);
            return index;
        }

        /// <summary>
        ///     A hierarchy the cube definition does not know, minted by unique name alone.
        /// </summary>
        /// <param name="hierarchyUniqueName">The hierarchy's unique name.</param>
        /// <returns>The placeholder hierarchy.</returns>
        private static PelvazoHierarchy UnknownHierarchy(string hierarchyUniqueName) => new()
        {
            UniqueName = hierarchyUniqueName,
            Caption = QueryText.Label_Unknown
        };

        /// <summary>
        ///     Transforms member cube objects into the result DTO's member entries, resolving each
        ///     entry's hierarchy back to its own entry index.
        /// </summary>
        /// <param name="pelvazoMembers">The member cube objects.</param>
        /// <param name="hierarchyIndex">The lookup of the hierarchy entries the members' hierarchies reference.</param>
        /// <returns>The result DTO's member entries.</returns>
        private static CellSetMemberInfo[] MemberInfo(
            IEnumerable<IPelvazoMember> pelvazoMembers,
            Dictionary<IPelvazoHierarchy, int> hierarchyIndex) =>
            pelvazoMembers.Select(m => new CellSetMemberInfo(
                    m.Hierarchy == null
                        ? -1
                        : hierarchyIndex[new PelvazoHierarchy { UniqueName = m.Hierarchy }],
                    m.Hierarchy == null ? m.UniqueName : StripHierarchy(m.UniqueName, m.Hierarchy),
                    m.Caption,
                    m.LNum))
                .ToArray();

        /// <summary>
        ///     Removes the hierarchy prefix from a member's unique name.
        /// </summary>
        /// <param name="uniqueName">The member's unique name.</param>
        /// <param name="hierarchy">The hierarchy's unique name.</param>
        /// <returns>The unique name without its hierarchy prefix.</returns>
        private static string StripHierarchy(string uniqueName, string hierarchy) =>
            uniqueName.Replace(new Regex("^" + hierarchy.EscapeForRegex() + "\\."), string.Empty);

        /// <summary>
        ///     The visible grid of cell values: real numeric cells carry their value and number
        ///     format string, other cells with content carry their formatted text, empty cells carry
        ///     neither.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot.</param>
        /// <param name="numberFormatting">The cell values' number format syntax.</param>
        /// <returns>The formatted grid, row major.</returns>
        private List<List<FormattedCell>> FormattedCellGrid(
            CellSetSnapshot snapshot,
            NumberFormatSyntax numberFormatting)
        {
            // One content builder serves the whole grid.
            CellContentBuilder cellContentBuilder = new();

            // The grid is row major: one list per visible row, each holding one cell per visible
            // column, in node order.
            return snapshot.VisibleRowNodes
                .Select(row => snapshot.VisibleColumnNodes
                    .Select(col =>
                    {
                        // Cell takes the column node first. A missing cell is treated like one
                        // without content.
                        IFormattedCell cell = snapshot.Cell(col, row);
                        if (cell == null || !cell.HasContent)
                        {
                            // Empty cells take the Empty format rather than null. They join the ""
                            // group in NumberFormats, and the format lookup in ResultCellGrid
                            // still finds them, since a dictionary cannot hold a null key.
                            return new FormattedCell(null, null, Empty);
                        }

                        FormattedNumber content = cell.Content;
                        if (!content.HasNumericValue || !content.IsRealNumber)
                        {
                            // Cells with content but no real numeric value ship their formatted
                            // text and no number. They still take the Empty format.
                            return new FormattedCell(null, content.FormattedValue, Empty);
                        }

                        // A non-default syntax converts the cell's content to an Excel format
                        // string through the provider. The default keeps the cube's own format
                        // string. A null from either side becomes Empty, for the same reason as
                        // for empty cells.
                        string formatString = numberFormatting != default
                            ? this.excelFormatProvider.GetFormat(cellContentBuilder.CreateCellContent(cell)) ?? Empty
                            : cell.FormatString ?? Empty;
                        return new FormattedCell(cell.Content.NumericValue, null, formatString);
                    })
                    .ToList())
                .ToList();
        }

        /// <summary>
        ///     The distinct number format strings a formatted cell grid references, most
        ///     frequently referenced first.
        /// </summary>
        /// <param name="formattedCells">The formatted cell grid.</param>
        /// <returns>The distinct format strings.</returns>
        private static string[] NumberFormats(IReadOnlyCollection<List<FormattedCell>> formattedCells) =>
            formattedCells
                .Flatten()
                .GroupBy(c => c.FormatString, f => f)
                .OrderByDescending(g => g.Count())
                .Select(g => g.Key)
                .ToArray();

        /// <summary>
        ///     The formatted grid in the result's wire shape: each cell's numeric value, display
        ///     text and index into <see cref="CellSetResult.NumberFormats" /> - null for the first,
        ///     most frequently referenced format.
        /// </summary>
        /// <param name="formattedCells">The formatted cell grid, row major.</param>
        /// <param name="numberFormats">The result's distinct format strings, most frequently referenced first.</param>
        /// <returns>The wire-shaped grid.</returns>
        private static List<List<CellSetCell>> ResultCellGrid(
            List<List<FormattedCell>> formattedCells,
            string[] numberFormats)
        {
            Dictionary<string, int> formatIndex = Index(numberFormats);

            return formattedCells
                .Select(row => row
                    .Select(cell =>
                    {
                        int formatIndex1 = formatIndex[cell.FormatString];
                        // Every FormatString is non-null because FormattedCellGrid coalesces to
                        // Empty, and each one was grouped into numberFormats, so this lookup
                        // always finds its key. A null format would be skipped by Index and could
                        // not be looked up here. The most frequent format sits at index 0 and
                        // ships as null to keep the grid small, so a missing index stands for
                        // format 0. Example: 6 empty cells with "", 3 with "#,##0.00" and 1 with
                        // "0%" give ["", "#,##0.00", "0%"]. The empty cells carry null, the three
                        // carry 1 and the last carries 2.
                        return new CellSetCell(
                            cell.Number,
                            cell.Text,
                            formatIndex1 > 0 ? formatIndex1 : null);
                    })
                    .ToList())
                .ToList();
        }

        /// <summary>
        ///     One formatted grid cell - its numeric value or null, its display
        ///     text or null, and its number format string.
        /// </summary>
        /// <param name="Number">The cell's numeric value.</param>
        /// <param name="Text">The cell's formatted display text.</param>
        /// <param name="FormatString">The number format string.</param>
        private record FormattedCell(
            double? Number,
            string Text,
            string FormatString);

        #region Member set builders

        /// <summary>
        ///     The members of the column and row trees' nodes.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot.</param>
        /// <returns>The axis members.</returns>
        private static IEnumerable<IPelvazoMember> AxisMembers(CellSetSnapshot snapshot) =>
            snapshot.ColumnTree.PreOrder
                .Concat(snapshot.RowTree.PreOrder)
                .Where(n => n.NodeValue?.HasMember ?? false)
                .Select(n => n.NodeValue.Member);

        /// <summary>
        ///     The members the user has expanded.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot.</param>
        /// <returns>The expanded members.</returns>
        private static IEnumerable<IPelvazoMember> ExpandedMembers(CellSetSnapshot snapshot) =>
            snapshot.ResourceInstance.Expansions
                .Flatten()
                .Select(e => e.UniqueNameCubeObject)
                .OfType<IPelvazoMember>();

        /// <summary>
        ///     The members the user has collapsed.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot.</param>
        /// <returns>The collapsed members.</returns>
        private static IEnumerable<IPelvazoMember> CollapsedMembers(CellSetSnapshot snapshot) =>
            snapshot.ResourceInstance.CollapsedMembers.Flatten();

        /// <summary>
        ///     The members of the slice groups' available slices.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot.</param>
        /// <returns>The slicer members.</returns>
        private static IEnumerable<IPelvazoMember> SlicerMembers(CellSetSnapshot snapshot) =>
            SlicerMembers(snapshot.ResourceInstance);

        /// <summary>
        ///     The members of a resource's slice groups' available slices.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <returns>The slicer members.</returns>
        private static IEnumerable<IPelvazoMember> SlicerMembers(CellSetResource resource) =>
            resource.Slicers.SliceGroups
                .SelectMany(s => s.AvailableSlices)
                .SelectMany(t => t.Members);

        #endregion

        #region Header builders

        /// <summary>
        ///     Transforms tree nodes into the result DTO's header tree; spacer nodes and
        ///     non-measure nodes under a summary contribute their children in their place.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="nodes">The nodes to transform.</param>
        /// <param name="memberIndex">The lookup of the member entries the headers reference.</param>
        /// <param name="isRowTree">Whether the nodes belong to the row tree.</param>
        /// <returns>The header tree - null when there are no headers.</returns>
        private static CellSetHeader[] MemberTree(
            CellSetResource resource,
            List<NTreeNode<PartialTupleTreeNodeInfo>> nodes,
            Dictionary<IPelvazoMember, int> memberIndex,
            bool isRowTree) =>
            nodes.SelectMany(n =>
                {
                    // Spacer nodes and non-measure nodes under a summary emit no header. Their
                    // children are lifted into their place, so the header tree can be shallower
                    // than the node tree.
                    if (!n.NodeValue.IsSpacer && !n.IsNonMeasureUnderSummary())
                    {
                        int levelSpan = n.GetLevelSpan();
                        // This relies on AxisMembers having gathered this node's member. Children
                        // ship as null for a leaf header, and the level span and caption ship only
                        // when they differ from 1 and the member's own caption.
                        return new[]
                        {
                            new CellSetHeader(
                                memberIndex[n.NodeValue.Member],
                                MemberTree(resource, n.Children, memberIndex, isRowTree),
                                n.NodeValue.Caption != n.NodeValue.Member.Caption ? n.NodeValue.Caption : null,
                                Indentation(resource, n, isRowTree),
                                levelSpan > 1 ? levelSpan : null)
                        };
                    }

                    // The recursive call returns null when there are no children, and the coalesce
                    // keeps SelectMany supplied with a sequence.
                    return MemberTree(resource, n.Children, memberIndex, isRowTree) ?? [];
                })
                .NullIfEmpty()?.ToArray();

        /// <summary>
        ///     A row header's indentation: its count of ascendant parents plus the indentation
        ///     its header style adds - null when not positive, and always null for column headers.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="node">The header node.</param>
        /// <param name="isRowTree">Whether the node belongs to the row tree.</param>
        /// <returns>The indentation.</returns>
        private static int? Indentation(
            CellSetResource resource,
            NTreeNode<PartialTupleTreeNodeInfo> node,
            bool isRowTree)
        {
            if (!isRowTree)
            {
                return null;
            }

            // Example: a row header with 2 ascendant parents and an Indent style of "1" gets 3. A
            // header with no parents and no style gets 0 and ships null.
            int indentation = node.GetCountOfAscendantParents();
            NodeAddress address = new(node.NodeValue.Address.Tuple, true);
            SerializableDictionary<StyleProperty, string> styles = resource.PivotTableAppearance.HeaderStyles.Get(address);
            if (styles != null)
            {
                // Indent is parsed with the invariant culture. A null value counts as 0, and a
                // non-integer throws FormatException. A negative Indent can cancel out the parent
                // count.
                indentation += int.Parse(styles[StyleProperty.Indents] ?? "0", CultureInfo.InvariantCulture);
            }

            return indentation > 0 ? indentation : null;
        }

        #endregion

        #region Slicer builders

        /// <summary>
        ///     Transforms a resource's configured slicers into the result DTO's slicer entries - one
        ///     per slice group, in configuration order, followed for design requests by the hidden
        ///     slicers over the filters.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="cubeDefinition">The cube definition.</param>
        /// <param name="hierarchyIndex">The lookup of the hierarchy entries the slicers' hierarchies reference.</param>
        /// <param name="memberIndex">The lookup of the member entries the slicers' members reference.</param>
        /// <param name="forDesign">Whether the result is for the design surface.</param>
        /// <returns>The result DTO's slicer entries - null when there are none.</returns>
        private static CellSetSlicer[] Slicers(
            CellSetResource resource,
            ICubeDefinition cubeDefinition,
            Dictionary<IPelvazoHierarchy, int> hierarchyIndex,
            Dictionary<IPelvazoMember, int> memberIndex,
            bool forDesign)
        {
            // Visible slicers keep slice-group order, and the hidden filter slicers follow them.
            IEnumerable<CellSetSlicer> visible = resource.Slicers.SliceGroups.Select(sliceGroup =>
                TypedSlicer(cubeDefinition, sliceGroup, hierarchyIndex, memberIndex, forDesign, resource.Slicers, resource.Connection));
            IEnumerable<CellSetSlicer> hidden = forDesign ? HiddenSlicersForFilters(resource, cubeDefinition, hierarchyIndex) : [];

            return visible.Concat(hidden).NullIfEmpty()?.ToArray();
        }

        /// <summary>
        ///     The hidden slicers over a resource's single-dimensionality filter sets.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="cubeDefinition">The cube definition.</param>
        /// <param name="hierarchyIndex">The lookup of the hierarchy entries the slicers' hierarchies reference.</param>
        /// <returns>The hidden slicer entries.</returns>
        private static IEnumerable<CellSetSlicer> HiddenSlicersForFilters(
            CellSetResource resource,
            ICubeDefinition cubeDefinition,
            Dictionary<IPelvazoHierarchy, int> hierarchyIndex)
        {
            // This slicer configuration is built fresh on each call, apart from resource.Slicers.
            Slicer slicerResource = SlicerResourceForFilters(resource);
            // forDesign is passed as true so that the available type is computed, and the type is
            // then set to Hidden.
            return slicerResource.SliceGroups
                .Select(sliceGroup => BaseSlicer(slicerResource, resource.Connection, cubeDefinition, sliceGroup, hierarchyIndex, true) with
                {
                    Type = CellSetSlicerType.Hidden
                });
        }

        /// <summary>
        ///     A slicer configuration whose available sets are the resource's single-dimensionality
        ///     filter sets, with its slice groups updated and populated.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <returns>The slicer configuration.</returns>
        private static Slicer SlicerResourceForFilters(CellSetResource resource)
        {
            // Only filter sets whose dimensionality IsSingular become hidden slicers.
            IEnumerable<ISet> sets = resource.Filters.ForConnection(resource.Connection).Sets
                .Where(s => s.Dimensionality.IsSingular());
            Slicer slicer = new();
            // The sets go into this slicer's available set query before UpdateAvailableSliceGroups
            // is called. Each group is populated only after that call, from SliceGroups as it then
            // stands.
            slicer.GetAvailableSetQuery(resource.Connection.Key()).Layers.Sets.AddRange(sets);
            slicer.UpdateAvailableSliceGroups([resource.Connection]);
            foreach (SliceGroup sliceGroup in slicer.SliceGroups)
            {
                slicer.PopulateSliceGroup(resource.Connection, sliceGroup.Dimensionality);
            }

            return slicer;
        }

        /// <summary>
        ///     The base fields of a slicer - the hierarchy slot, the label and, for design requests,
        ///     the widest slicer type the slice group's available sets allow.
        /// </summary>
        /// <param name="slicerResource">The slicer configuration.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="cubeDefinition">The cube definition.</param>
        /// <param name="sliceGroup">The slice group.</param>
        /// <param name="hierarchyIndex">The lookup of the hierarchy entries the slicer's hierarchy is referenced by.</param>
        /// <param name="forDesign">Whether the result is for the design surface.</param>
        /// <returns>The base fields of the result DTO's slicer entry.</returns>
        private static CellSetSlicer BaseSlicer(
            Slicer slicerResource,
            ICubeConnectionInfo connection,
            ICubeDefinition cubeDefinition,
            SliceGroup sliceGroup,
            Dictionary<IPelvazoHierarchy, int> hierarchyIndex,
            bool forDesign)
        {
            // The slicer's hierarchy slot is the last hierarchy of the slice group's
            // dimensionality. It must already be in hierarchyIndex, which the callers fill from
            // the same slice groups and, for design requests, from the filters.
            int hierarchy = hierarchyIndex[sliceGroup.DimensionalityHierarchies.Last()];
            SlicerQuery availableSetQuery = slicerResource.GetAvailableSetQuery(connection.Key());
            // An explicit label wins; otherwise a title is built from the group, its available
            // sets and the cube definition.
            string label = sliceGroup.Label ?? SliceGroupTitleBuilder.BuildTitle(sliceGroup, availableSetQuery, cubeDefinition);
            CellSetSlicerType? availableType = forDesign
                ? MaxSlicerType(slicerResource, sliceGroup, cubeDefinition)
                : null;
            // Type starts as Hidden with no slices and no select-all. TypedSlicer overwrites these
            // per group kind, and hidden filter slicers keep Hidden.
            return new CellSetSlicer(
                hierarchy,
                label,
                CellSetSlicerType.Hidden,
                availableType,
                [],
                null);
        }

        /// <summary>
        ///     The slicer for one configured slice group, transformed by the group's kind.
        /// </summary>
        /// <param name="cubeDefinition">The cube definition.</param>
        /// <param name="sliceGroup">The configured slice group.</param>
        /// <param name="hierarchyIndex">The lookup of the hierarchy entries the slicer's hierarchy is referenced by.</param>
        /// <param name="memberIndex">The lookup of the member entries the slicer's slices are referenced by.</param>
        /// <param name="forDesign">Whether the result is for the design surface.</param>
        /// <param name="slicerResource">The slicer configuration.</param>
        /// <param name="connection">The connection.</param>
        /// <returns>The result DTO's slicer entry.</returns>
        private static CellSetSlicer TypedSlicer(
            ICubeDefinition cubeDefinition,
            SliceGroup sliceGroup,
            Dictionary<IPelvazoHierarchy, int> hierarchyIndex,
            Dictionary<IPelvazoMember, int> memberIndex,
            bool forDesign,
            Slicer slicerResource,
            ICubeConnectionInfo connection)
        {
            CellSetSlicer slicer = BaseSlicer(slicerResource, connection, cubeDefinition, sliceGroup, hierarchyIndex, forDesign);

            // Cases are tested top to bottom, so a more derived group type must come before its
            // base. A checkbox group needs each available slice to hold exactly one member, or
            // Single throws. A date-range group toggles only the slices equal to its from or to
            // date. Any other group kind throws.
            return sliceGroup switch
            {
                DateRangeSliceGroup dateRange => DateRangeSlicer(slicer, dateRange, memberIndex),
                CheckBoxSliceGroup checkBox => MultiSelectSlicer(slicer, checkBox, memberIndex),
                CheckBoxDropDownTreeSliceGroup multiSelectTree => MultiSelectTreeSlicer(slicer, multiSelectTree, memberIndex, cubeDefinition),
                DropDownTreeSliceGroup singleSelectTree => SingleSelectTreeSlicer(slicer, singleSelectTree, memberIndex, cubeDefinition),
                _ => throw new ArgumentOutOfRangeException(nameof(sliceGroup), "Unexpected slice group type: " + sliceGroup.GetType().FullName)
            };
        }

        /// <summary>
        ///     The widest slicer type a slice group's available slice group types allow.
        /// </summary>
        /// <param name="slicerResource">The slicer configuration.</param>
        /// <param name="sliceGroup">The slice group.</param>
        /// <param name="cubeDefinition">The cube definition.</param>
        /// <returns>The widest slicer type.</returns>
        private static CellSetSlicerType MaxSlicerType(
            Slicer slicerResource,
            SliceGroup sliceGroup,
            ICubeDefinition cubeDefinition)
        {
            // The sets are read through the cube definition's connection key, not the connection
            // passed to BaseSlicer.
            IEnumerable<ISet> sets = slicerResource.GetAvailableSetQuery(cubeDefinition.ConnectionKey)
                .SliceGroupSets(sliceGroup.Dimensionality);
            SliceGroupTypes types = SliceGroupTypeChooser.AvailableSliceGroupTypes(
                slicerResource,
                cubeDefinition,
                sliceGroup.Dimensionality,
                sets);
            // Precedence is Range, then Multi, then Single. A group allowing both date ranges and
            // simple members reports Range.
            return types.HasFlag(SliceGroupTypes.DateRange) ? CellSetSlicerType.Range
                : types.HasFlag(SliceGroupTypes.CheckBox) ? CellSetSlicerType.Multi
                : CellSetSlicerType.Single;
        }

        /// <summary>
        ///     The transformed form of a date range slicer - its slices, the from and to dates
        ///     toggled.
        /// </summary>
        /// <param name="slicer">The slicer base fields.</param>
        /// <param name="sliceGroup">The date range slice group.</param>
        /// <param name="memberIndex">The lookup of the member entries the slices are referenced by.</param>
        /// <returns>The transformed slicer.</returns>
        private static CellSetSlicer DateRangeSlicer(
            CellSetSlicer slicer,
            DateRangeSliceGroup sliceGroup,
            Dictionary<IPelvazoMember, int> memberIndex) =>
            slicer with
            {
                Type = CellSetSlicerType.Range,
                Slices = sliceGroup.Slices.Select(s => new CellSetSlice(
                    memberIndex[s],
                    sliceGroup.FromDate.Equals(s) || sliceGroup.ToDate.Equals(s) ? true : null,
                    [])).ToArray(),
                SelectAll = sliceGroup.IsFromAllDates
            };

        /// <summary>
        ///     The transformed form of a checkbox-list slicer - each available slice, toggled when
        ///     the group has it toggled, and the select-all flag.
        /// </summary>
        /// <param name="slicer">The slicer base fields.</param>
        /// <param name="sliceGroup">The checkbox-list slice group.</param>
        /// <param name="memberIndex">The lookup of the member entries the slices are referenced by.</param>
        /// <returns>The transformed slicer.</returns>
        private static CellSetSlicer MultiSelectSlicer(
            CellSetSlicer slicer,
            CheckBoxSliceGroup sliceGroup,
            Dictionary<IPelvazoMember, int> memberIndex) =>
            slicer with
            {
                Type = CellSetSlicerType.Multi,
                Slices = sliceGroup.AvailableSlices.Select(s => new CellSetSlice(
                    memberIndex[s.Members.Single()],
                    sliceGroup.ToggledSlices.Contains(s) ? true : null,
                    [])).ToArray(),
                SelectAll = sliceGroup.BaseSelectionState ? true : null
            };

        /// <summary>
        ///     The transformed form of a multi-select tree slicer - its slice tree and the
        ///     select-all flag.
        /// </summary>
        /// <param name="slicer">The slicer base fields.</param>
        /// <param name="sliceGroup">The multi-select tree slice group.</param>
        /// <param name="memberIndex">The lookup of the member entries the slices are referenced by.</param>
        /// <param name="cubeDef">The cube definition.</param>
        /// <returns>The transformed slicer.</returns>
        private static CellSetSlicer MultiSelectTreeSlicer(
            CellSetSlicer slicer,
            CheckBoxDropDownTreeSliceGroup sliceGroup,
            Dictionary<IPelvazoMember, int> memberIndex,
            ICubeDefinition cubeDef) =>
            slicer with
            {
                Type = CellSetSlicerType.Multi,
                Slices = SliceTree(
                    sliceGroup.TupleTree.Root.Children,
                    sliceGroup,
                    memberIndex,
                    cubeDef,
                    new MemberChain()) ?? [],
                SelectAll = sliceGroup.BaseSelectionState ? true : null
            };

        /// <summary>
        ///     The transformed form of a drop-down tree slicer - its slice tree.
        /// </summary>
        /// <param name="slicer">The slicer base fields.</param>
        /// <param name="sliceGroup">The drop-down tree slice group.</param>
        /// <param name="memberIndex">The lookup of the member entries the slices are referenced by.</param>
        /// <param name="cubeDef">The cube definition.</param>
        /// <returns>The transformed slicer.</returns>
        private static CellSetSlicer SingleSelectTreeSlicer(
            CellSetSlicer slicer,
            DropDownTreeSliceGroup sliceGroup,
            Dictionary<IPelvazoMember, int> memberIndex,
            ICubeDefinition cubeDef) =>
            slicer with
            {
                Type = CellSetSlicerType.Single,
                Slices = SliceTree(
                    sliceGroup.TupleTree.Root.Children,
                    sliceGroup,
                    memberIndex,
                    cubeDef,
                    new MemberChain()) ?? []
            };

        /// <summary>
        ///     Transforms a slice tuple tree's nodes into the result DTO's slice tree, each node
        ///     toggled when the slice group has its member chain toggled.
        /// </summary>
        /// <param name="nodes">The nodes to transform.</param>
        /// <param name="sliceGroup">The tree slice group.</param>
        /// <param name="memberIndex">The lookup of the member entries the slices are referenced by.</param>
        /// <param name="cubeDef">The cube definition.</param>
        /// <param name="parentChain">The member chain above the nodes.</param>
        /// <returns>The result DTO's slice tree - null when there are no nodes.</returns>
        private static CellSetSlice[] SliceTree(
            List<NTreeNode<PartialTupleTreeNodeInfo>> nodes,
            TreeSliceGroup sliceGroup,
            Dictionary<IPelvazoMember, int> memberIndex,
            ICubeDefinition cubeDef,
            MemberChain parentChain) =>
            nodes.Select(node =>
            {
                // The toggle test uses the chain of members from the tree root down to this node,
                // built afresh at each level.
                MemberChain chain = new([.. parentChain.Members, node.NodeValue.Member]);
                // The member's own IsLeaf wins. When it is unset the cube definition decides, and
                // a member the cube definition does not know counts as non-leaf. A leaf ships an
                // empty array, while a non-leaf with no children ships null from the recursive
                // call, so the two stay distinguishable.
                bool isLeaf = node.NodeValue.Member.IsLeaf ?? cubeDef.GetMember(node.NodeValue.Member.UniqueName)?.IsLeaf == true;
                return new CellSetSlice(
                    memberIndex[node.NodeValue.Member],
                    sliceGroup.ToggledMemberChains.Contains(chain) ? true : null,
                    isLeaf
                        ? []
                        : SliceTree(node.Children, sliceGroup, memberIndex, cubeDef, chain));
            }).NullIfEmpty()?.ToArray();

        #endregion

        #region Expand, collapse and ordering builders

        /// <summary>
        ///     Transforms a resource's expansions and collapsed members into the result DTO's
        ///     expand/collapse entries.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="hierarchyIndex">The lookup of the hierarchy entries the expanded levels reference.</param>
        /// <param name="memberIndex">The lookup of the member entries the expanded and collapsed members reference.</param>
        /// <returns>The result DTO's expand/collapse entries - null when there are none.</returns>
        private static CellSetExpandCollapse[] ExpandsAndCollapses(
            CellSetResource resource,
            Dictionary<IPelvazoHierarchy, int> hierarchyIndex,
            Dictionary<IPelvazoMember, int> memberIndex) =>
            resource.Expansions
                .Flatten()
                .Select(e =>
                {
                    switch (e.UniqueNameCubeObject)
                    {
                        // The key is a fresh hierarchy carrying only the unique name. This relies
                        // on Build having indexed the hierarchies of the expanded levels.
                        case IPelvazoLevel level:
                            return new CellSetExpandCollapse
                            {
                                ExpandHierarchy = hierarchyIndex[new PelvazoHierarchy { UniqueName = level.HierarchyUniqueName }],
                                ExpandLNum = level.LevelNumber
                            };

                        // A member expansion needs its member among the indexed members, which
                        // ExpandedMembers supplies in Build.
                        case IPelvazoMember member:
                            return new CellSetExpandCollapse
                            {
                                ExpandMember = memberIndex[member]
                            };
                    }

                    // Expansions of any other cube object kind are dropped. Expand entries always
                    // come before collapse entries.
                    return null;
                })
                .NotNull()
                .Concat(resource.CollapsedMembers
                    .Flatten()
                    .Select(c => new CellSetExpandCollapse
                    {
                        CollapseMember = memberIndex[c]
                    }))
                .NullIfEmpty()?.ToArray();

        /// <summary>
        ///     Transforms a resource's sort tuples into the result DTO's ordering entries, axis
        ///     order preserved.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <returns>The result DTO's ordering entries - null when there are none.</returns>
        private static CellSetOrderBy[] Ordering(CellSetResource resource) =>
            resource.OrderBy
                .SelectMany((axisOrdering, axisIndex) => axisOrdering.Select(ordering => new CellSetOrderBy(
                    (AxisIndex)axisIndex,
                    ordering.Key.Members.Select(m => m.UniqueName).ToArray(),
                    ordering.Value)))
                .NullIfEmpty()?.ToArray();

        #endregion

        #region Formatting builders

        /// <summary>
        ///     Transforms the resource's theme and pivot table appearance into the result DTO's
        ///     formatting entries: the theme's base styles first, then the header, hierarchy
        ///     header, row-and-column and cell styles.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="rowHierarchyHeaders">The row hierarchy header nodes the hierarchy header styles resolve onto.</param>
        /// <param name="memberIndex">The lookup of the member entries the styles are referenced by.</param>
        /// <returns>The result DTO's non-empty formatting entries.</returns>
        private CellSetFormatting[] Formatting(
            CellSetResource resource,
            IReadOnlyCollection<NTreeNode<PartialTupleTreeNodeInfo>> rowHierarchyHeaders,
            Dictionary<IPelvazoMember, int> memberIndex)
        {
            IThemeManager theme = this.themeManagerFactory.Create(resource, Array.Empty<ITheme>());
            FormattingCollection formattings = new();

            // The base style of every cell.
            if (theme[ThemeComponents.Portal.PivotTable.Base.FontWeight] == "bold")
            {
                format(baseStyle: BaseStyle.All, f => f with { Bold = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Base.FontStyle] == "italic")
            {
                format(baseStyle: BaseStyle.All, f => f with { Italic = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Base.TextDecoration] == "underline")
            {
                format(baseStyle: BaseStyle.All, f => f with { Underline = true });
            }

            // Null and empty values are skipped. A transparent text colour is passed through; only
            // backgrounds drop it.
            if (theme[ThemeComponents.Portal.PivotTable.Base.FontColor] is { } color and not (Empty))
            {
                format(baseStyle: BaseStyle.All, f => f with { Color = color });
            }

            // A transparent background is not shipped, just as an empty one is not.
            if (theme[ThemeComponents.Portal.PivotTable.Base.BackgroundColor] is { } bgColor and not Empty
                and not Transparent)
            {
                format(baseStyle: BaseStyle.All, f => f with { BgColor = bgColor });
            }
            // Header overrides - all headers, column and row headers, and their parents.
            if (theme[ThemeComponents.Portal.PivotTable.Header.Base.FontWeight] == "bold")
            {
                // Header overrides are added after the all-cells entries, in this order: all
                // headers, column headers, row headers, column parents, row parents.
                format(BaseStyle.Headers, f => f with { Bold = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Base.FontStyle] == "italic")
            {
                format(BaseStyle.Headers, f => f with { Italic = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Base.TextDecoration] == "underline")
            {
                format(BaseStyle.Headers, f => f with { Underline = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Base.FontColor] is { } headerColor and not Empty)
            {
                format(BaseStyle.Headers, f => f with { Color = headerColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Base.BackgroundColor] is { } headerBgColor
                and not Empty and not Transparent)
            {
                format(BaseStyle.Headers, f => f with { BgColor = headerBgColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Column.FontWeight] == "bold")
            {
                format(BaseStyle.ColumnHeaders, f => f with { Bold = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Column.FontStyle] == "italic")
            {
                format(BaseStyle.ColumnHeaders, f => f with { Italic = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Column.TextDecoration] == "underline")
            {
                format(BaseStyle.ColumnHeaders, f => f with { Underline = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Column.FontColor] is { } columnColor and not Empty)
            {
                format(BaseStyle.ColumnHeaders, f => f with { Color = columnColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Column.BackgroundColor] is { } columnBgColor
                and not Empty and not Transparent)
            {
                format(BaseStyle.ColumnHeaders, f => f with { BgColor = columnBgColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Row.FontWeight] == "bold")
            {
                format(BaseStyle.RowHeaders, f => f with { Bold = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Row.FontStyle] == "italic")
            {
                format(BaseStyle.RowHeaders, f => f with { Italic = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Row.TextDecoration] == "underline")
            {
                format(BaseStyle.RowHeaders, f => f with { Underline = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Row.FontColor] is { } rowColor and not Empty)
            {
                format(BaseStyle.RowHeaders, f => f with { Color = rowColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.Row.BackgroundColor] is { } rowBgColor
                and not Empty and not Transparent)
            {
                format(BaseStyle.RowHeaders, f => f with { BgColor = rowBgColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentColumn.FontWeight] == "bold")
            {
                format(BaseStyle.ColumnParent, f => f with { Bold = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentColumn.FontStyle] == "italic")
            {
                format(BaseStyle.ColumnParent, f => f with { Italic = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentColumn.TextDecoration] == "underline")
            {
                format(BaseStyle.ColumnParent, f => f with { Underline = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentColumn.FontColor] is { } columnParentColor
                and not Empty)
            {
                format(BaseStyle.ColumnParent, f => f with { Color = columnParentColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentColumn.BackgroundColor]
                is { } columnParentBgColor and not Empty and not Transparent)
            {
                format(BaseStyle.ColumnParent, f => f with { BgColor = columnParentBgColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentRow.FontWeight] == "bold")
            {
                format(BaseStyle.RowParent, f => f with { Bold = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentRow.FontStyle] == "italic")
            {
                format(BaseStyle.RowParent, f => f with { Italic = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentRow.TextDecoration] == "underline")
            {
                format(BaseStyle.RowParent, f => f with { Underline = true });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentRow.FontColor] is { } rowParentColor and not Empty)
            {
                format(BaseStyle.RowParent, f => f with { Color = rowParentColor });
            }

            if (theme[ThemeComponents.Portal.PivotTable.Header.ParentRow.BackgroundColor] is { } rowParentBgColor
                and not Empty and not Transparent)
            {
                format(BaseStyle.RowParent, f => f with { BgColor = rowParentBgColor });
            }

            // Each theme rule edits the entry addressed by its base style alone. As a local
            // function it can be called from the lines above its declaration.
            void format(BaseStyle baseStyle, Func<CellSetFormatting, CellSetFormatting> edit) =>
                formattings.Format(new CellSetFormatting { BaseStyle = baseStyle }, edit);

            // Header styles - only addresses fully representable by member indices ship.
            foreach (KeyValuePair<NodeAddress, SerializableDictionary<StyleProperty, string>> styles in resource
                .PivotTableAppearance.HeaderStyles)
            {
                // A style whose address names a member missing from this result has no index to
                // ship and is skipped. Indexing that member would throw KeyNotFoundException.
                if (!styles.Key.Tuple.Members.All(memberIndex.ContainsKey))
                {
                    continue;
                }

                // Aggregate and plain addresses go to different fields, so the same member path
                // can carry both kinds of style.
                CellSetFormatting address = styles.Key.IsAggregate
                    ? new CellSetFormatting { AggregateHeader = styles.Key.Tuple.Members.Select(m => memberIndex[m]).ToArray() }
                    : new CellSetFormatting { Header = styles.Key.Tuple.Members.Select(m => memberIndex[m]).ToArray() };

                formattings.Format(address, f => ApplyStyles(f, styles.Value, theme));
            }

            // Hierarchy header styles.
            foreach (KeyValuePair<IPelvazoHierarchy, SerializableDictionary<StyleProperty, string>> styles in resource
                .PivotTableAppearance.HierarchyHeaderStyles)
            {
                // A hierarchy header style maps to the hierarchy's position among the row
                // hierarchy headers. This is the same order as rowHierarchies in the result.
                // Styles for hierarchies not on the rows are dropped.
                int headerIndex = rowHierarchyHeaders.IndexOf(h =>
                    h.NodeValue.Member.UniqueName == styles.Key.UniqueName);
                if (headerIndex >= 0)
                {
                    formattings.Format(new CellSetFormatting { RowColumnHeader = headerIndex }, f => ApplyStyles(f, styles.Value, theme));
                }
            }

            // Row-and-column styles, then cell styles.
            foreach (KeyValuePair<CellAddress, SerializableDictionary<StyleProperty, string>> styles in resource
                .PivotTableAppearance.RowAndColumnStyles)
            {
                // The skip rule is the same as for header styles. Row-and-column styles are added
                // before cell styles, and both use the Cells address.
                if (styles.Key.Members.All(memberIndex.ContainsKey))
                {
                    CellSetFormatting address =
                        new() { Cells = styles.Key.Members.Select(m => memberIndex[m]).ToArray() };
                    formattings.Format(address, f => ApplyStyles(f, styles.Value, theme));
                }
            }

            foreach (KeyValuePair<CellAddress, SerializableDictionary<StyleProperty, string>> styles in resource
                .PivotTableAppearance.CellStyles)
            {
                if (styles.Key.Members.All(memberIndex.ContainsKey))
                {
                    CellSetFormatting address =
                        new() { Cells = styles.Key.Members.Select(m => memberIndex[m]).ToArray() };
                    formattings.Format(address, f => ApplyStyles(f, styles.Value, theme));
                }
            }

            // Entries left without any style are dropped.
            return formattings
                .Where(f => !f.IsEmpty)
                .ToArray();
        }

        /// <summary>
        ///     Overlays a recorded style's bold, italic, underline, colour and background colour
        ///     onto a formatting; colours are theme component values evaluated by the theme.
        /// </summary>
        /// <param name="formatting">The formatting.</param>
        /// <param name="styles">The recorded style's property values.</param>
        /// <param name="theme">The theme manager the component values resolve against.</param>
        /// <returns>The overlaid formatting.</returns>
        private static CellSetFormatting ApplyStyles(
            CellSetFormatting formatting,
            SerializableDictionary<StyleProperty, string> styles,
            IThemeManager theme)
        {
            // The with expression copies the record, so the incoming formatting object is left
            // unchanged.
            CellSetFormatting overlaid = formatting with { };

            // Each property is overwritten, not merged: a style without bold sets Bold to null
            // even when the incoming formatting had it. Flags ship as true or null, never false.
            overlaid.Bold = styles[StyleProperty.FontWeight] == "bold" ? true : null;
            overlaid.Italic = styles[StyleProperty.FontStyle] == "italic" ? true : null;
            overlaid.Underline = styles[StyleProperty.TextDecoration] == "underline" ? true : null;

            // Colour values may name theme components, which the theme evaluates. A null or empty
            // result ships as null.
            string color = theme.EvaluateComponentValue(styles[StyleProperty.ForeColor]);
            overlaid.Color = color is not null and not (Empty) ? color : null;

            string bgColor = theme.EvaluateComponentValue(styles[StyleProperty.BackgroundColor]);
            // A background that evaluates to transparent also ships as null.
            overlaid.BgColor =
                bgColor is not null and not (Empty) and not Transparent ? bgColor : null;

            return overlaid;
        }

        #endregion

        /// <summary>
        ///     The cube info of the snapshot's connection - the cube's last-updated timestamp.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot.</param>
        /// <returns>The cube info.</returns>
        private CubeInfo CubeInfo(CellSetSnapshot snapshot) =>
            new CubeInfo(this.amoDataManagerFactory.Create(snapshot.ResourceInstance.Connection)?.FetchCubeLastUpdated());
    }
}
