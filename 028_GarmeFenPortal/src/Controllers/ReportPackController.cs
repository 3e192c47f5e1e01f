/*
 * Returns a report pack's view model after applying the query-string filter. Slicers are shown
 * inline when the pack's slicer has any slice groups or its top-level query parts contain any
 * parameterized template instances.
 */
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.ReportPacks;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers;
[ResourceController]
public class ReportPackController : Controller
{
    private readonly ReportPack _reportPack;
    private readonly IQueryStringFilterer _queryStringFilterer;

    public ReportPackController(ReportPack reportPack,
        IQueryStringFilterer queryStringFilterer)
    {
        _reportPack = reportPack;
        _queryStringFilterer = queryStringFilterer;
    }

    [PelvazoRoute(OrganizationRoute = true, AllowViewer = true), CreateNewViewState]
    public JsonNetResult<ConsumerReportPackViewModel> Fetch(string filter)
    {
        // The filter is applied before the view model is built.
        _queryStringFilterer.SetFilter(filter);
        return JsonNetResult.Create(new ConsumerReportPackViewModel
        {
            ShowSlicersInline = _reportPack.Slicer.ResourceForWrite.SliceGroups.Any() || _reportPack.TopLevelQueryParts().FindParameterizedTemplateInstances().Any()
        });
    }
}
