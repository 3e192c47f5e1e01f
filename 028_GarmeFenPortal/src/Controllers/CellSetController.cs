using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.VanillaSelectors;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Controllers;

[TypeScriptService]
[ResourceController]
[PelvazoRoute(OrganizationRoute = true)]
public class CellSetController : Controller
{
    private readonly CellSetResource _resource;

    public CellSetController(CellSetResource resource)
    {
        _resource = resource;
    }

    [SystemAdministratorsOnly]
    public JsonNetResult<CellSetResult> ExecuteMdx(string mdx)
    {
        Stopwatch timer = Stopwatch.StartNew();
        IPelvazoCellSet result = StaticAdomdDataManagerFactory.CreateAdomdDataManager(_resource.Connection).Execute(mdx, "");
        timer.Stop();
        _resource.Query.QueryMemberPopulator(_resource.Connection).PopulateResults(result);

        CellSetSnapshot parts = new CellSetSnapshotBuilder(_resource, page => _resource switch
        {
            DrillThroughCellSet ds => new DrillThroughCellSetSnapshot(_resource, page),
            _ => new CellSetSnapshot(_resource, page)
        }).Build(result, null, new[] { Array.Empty<IPelvazoLevel>(), Array.Empty<IPelvazoLevel>() }, false);

        List<IPelvazoMember> usedMembers = parts.VisibleColumnNodes.Concat(parts.VisibleRowNodes)
            .SelectMany(n => n.GetClosestNonSpacer()
                .NodeValue.Address.Tuple.Members).Distinct().ToList();

        Dictionary<string, int> index = new();

        for (var i = 0; i < usedMembers.Count; i++)
        {
            index[usedMembers[i].UniqueName] = i;
        }

        var members = usedMembers
            .Select(m => new CellSetMemberInfo(m.UniqueName, m.Caption)).ToArray();

        var rowHierarchies = parts.RowHierarchies.Select(n =>
            new CellSetMemberInfo(n.NodeValue.Member.UniqueName, n.NodeValue.Member.Caption)).ToArray();

        var columnHierarchies = parts.VisibleColumnNodes.First().GetClosestNonSpacer().NodeValue.Address.Tuple.Dimensionality
            .Select(h => _resource.CubeDef.GetHierarchy(h)).NotNull()
            .Select(h => new CellSetMemberInfo(h.UniqueName, h.Caption)).ToArray();

        return JsonNetResult.CreateClean(new CellSetResult(members, rowHierarchies, columnHierarchies,
            MemberTree(parts.ColumnTree.Root.Children, index), MemberTree(parts.RowTree.Root.Children, index),
            CellGrid(parts), timer.ElapsedMilliseconds));
    }

    private CellSetHeader[] MemberTree(List<NTreeNode<PartialTupleTreeNodeInfo>> nodes,
        IReadOnlyDictionary<string, int> memberIndex) =>
        nodes.Select(n => new CellSetHeader(n.NodeValue.HasMember ? memberIndex.GetStruct(n.NodeValue.Member.UniqueName) ?? -1 : -1,
            MemberTree(n.Children, memberIndex),
            HeaderDepth(n),
            n.IsBlank() ? n.NodeValue.Caption : null)).ToArray();

    private int? HeaderDepth(NTreeNode<PartialTupleTreeNodeInfo> node)
    {
        int depth = node.NodeValue.IsSummary
            ? RenderedPivotTable.NodesToMeasure(node).Count()
            : RenderedPivotTable.GetCountOfSpacerNodesBelowMe(node);
        return depth == 1 ? null : depth;
    }

    private static List<List<CellSetCell>> CellGrid(CellSetSnapshot snapshot) =>
        snapshot.VisibleRowNodes.Select(row => snapshot.VisibleColumnNodes.Select(col =>
        {
            IFormattedCell cell = snapshot.Cell(col, row);
            if (cell == null || !cell.HasContent)
                return new CellSetCell(string.Empty, null);
            return new CellSetCell(cell.Content.FormattedValue,
                cell.Content.HasNumericValue && cell.Content.IsRealNumber ? (double?)cell.Content.NumericValue : null);
        }).ToList()).ToList();
}
