/*
 * Answers two pivot table requests from the client as JSON. GetInlineResource wraps the clicked
 * row and column into a ClientCell and evaluates an inline resource part against the current cell
 * set snapshot. GetHeaderToolTip passes a header description to the tooltip service and returns
 * what it produces.
 */
using System;
using System.Web.Mvc;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [ResourceController]
    public class PivotTableController : Controller
    {
        private readonly InlineResourceEvaluator _inlineResourceEvaluator;
        private readonly ICellSetSnapshotProvider _snapshotProvider;
        private readonly PivotTableHeaderTooltips _headerTooltips;

        public PivotTableController(
            InlineResourceEvaluator inlineResourceEvaluator,
            ICellSetSnapshotProvider snapshotProvider,
            PivotTableHeaderTooltips headerTooltips)
        {
            _inlineResourceEvaluator = inlineResourceEvaluator;
            _snapshotProvider = snapshotProvider;
            _headerTooltips = headerTooltips;
        }
        
        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        public JsonResult GetInlineResource(int row, int column, Guid resourcePartId)
        {
            var sourceCell = new ClientCell { Row = row, Col = column };
            // The `as` cast yields null both when there is no snapshot and when the provider
            // returns a snapshot of another type. Either case falls back to an empty
            // InlineResourceResponse rather than throwing.
            var snapshot = _snapshotProvider.GetSnapshot() as CellSetSnapshot;

            var response = snapshot == null
                ? new InlineResourceResponse()
                : _inlineResourceEvaluator.GetInlineResource(sourceCell, resourcePartId, snapshot);

            // Json here keeps the default DenyGet behavior, so in ASP.NET MVC a GET request to
            // this action fails when the result executes.
            return Json(response);
        }

        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        public JsonResult GetHeaderToolTip(ClientHeader header)
        {
            var tooltip = _headerTooltips.GetTooltip(header);

            return Json(tooltip);
        }
    }
}
