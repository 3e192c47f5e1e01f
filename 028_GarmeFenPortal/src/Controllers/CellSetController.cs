/*
 * Runs an MDX string against the resource's connection and returns, as JSON, the resulting cell
 * set laid out for a viewer together with the query time. The action executes the query, fills in
 * member details, snapshots the result and hands the snapshot to the injected result builder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Presentation.CellSets;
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
    private readonly ICellSetResultBuilder _resultBuilder;

    public CellSetController(CellSetResource resource, ICellSetResultBuilder resultBuilder)
    {
        _resource = resource;
        _resultBuilder = resultBuilder;
    }

    /// <summary>
    /// The MDX's cell set laid out for the viewer by 029's result builder (members, headers, cells), with the query's
    /// duration.
    /// </summary>
    [SystemAdministratorsOnly]
    public JsonNetResult<CellSetResult> ExecuteMdx(string mdx)
    {
        // The timer covers only Execute, so member population and layout are not counted in
        // DurationMs.
        Stopwatch timer = Stopwatch.StartNew();
        IPelvazoCellSet result = StaticAdomdDataManagerFactory.CreateAdomdDataManager(_resource.Connection).Execute(mdx, new CubeQueryDetails(_resource));
        timer.Stop();
        // Member details are filled into the result before it is snapshotted.
        _resource.Query.QueryMemberPopulator(_resource.Connection).PopulateResults(result);

        // The page factory switches on _resource rather than on page, so every page gets
        // drill-through snapshots when the resource is a DrillThroughCellSet and plain snapshots
        // otherwise.
        CellSetSnapshot parts = new CellSetSnapshotBuilder(_resource, page => _resource switch
        {
            DrillThroughCellSet ds => new DrillThroughCellSetSnapshot(_resource, page),
            _ => new CellSetSnapshot(_resource, page)
        }).Build(result, null, new[] { Array.Empty<IPelvazoLevel>(), Array.Empty<IPelvazoLevel>() }, false);

        // The built record is copied by the with expression, with DurationMs set to the elapsed
        // milliseconds.
        return JsonNetResult.CreateClean(_resultBuilder.Build(parts, new CellSetResultOptions(), null) with { DurationMs = timer.ElapsedMilliseconds });
    }
}
