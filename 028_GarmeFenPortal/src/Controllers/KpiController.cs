/*
 * Exposes KPI endpoints for the resource held in the current view state. Load evaluates that
 * resource, hands the filter string to the query-string filterer and returns the built view model
 * as JSON. Image and GaugeTooltip ask their renderers for a picture of the requested width and
 * height and stream it back with its MIME type.
 */
using System.Web.Mvc;
using GarmeFen.Portal.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [ResourceController]
    public class KpiController : Controller
    {
        private readonly IKpiViewModelBuilder _viewModelBuilder;
        private readonly IKpiImageRenderer _imageRenderer;
        private readonly IKpiLegendRenderer _legendRenderer;
        private readonly ResourceViewState<GarmeFen.Resources.Kpis.Kpi> _viewState;
        private readonly IQueryStringFilterer _queryStringFilterer;

        public KpiController(IKpiViewModelBuilder viewModelBuilder,
                             IKpiImageRenderer imageRenderer,
                             IKpiLegendRenderer legendRenderer,
                             ResourceViewState<GarmeFen.Resources.Kpis.Kpi> viewState,
                             IQueryStringFilterer queryStringFilterer)
        {
            _viewModelBuilder = viewModelBuilder;
            _imageRenderer = imageRenderer;
            _legendRenderer = legendRenderer;
            _viewState = viewState;
            _queryStringFilterer = queryStringFilterer;
        }

        [PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
        [CreateNewViewState]
        public JsonNetResult<KpiViewModel> Load(string filter)
        {
            var rendered = _viewState.Resource.Evaluate();
            _queryStringFilterer.SetFilter(filter);
            // The filter is set between evaluation and view-model creation; moving SetFilter
            // changes which of the two steps runs after it.
            return JsonNetResult.Create(_viewModelBuilder.Create(rendered));
        }

        [HttpGet]
        [PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
        [NoCache]
        public FileStreamResult Image(int width, int height)
        {
            var rendered = _imageRenderer.Render(width, height);
            // The renderer's stream is rewound because FileStreamResult copies from the stream's
            // current position; if that position were left at the end after writing, the response
            // body would be empty.
            rendered.Stream.Seek(0, System.IO.SeekOrigin.Begin);

            return new FileStreamResult(rendered.Stream, rendered.MimeType);
        }

        [HttpGet]
        [PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
        [NoCache]
        public FileStreamResult GaugeTooltip(int width, int height)
        {
            var rendered = _legendRenderer.Render(width, height);
            // Rewound for the same reason as in Image, so the whole legend is sent.
            rendered.Stream.Seek(0, System.IO.SeekOrigin.Begin);

            return new FileStreamResult(rendered.Stream, rendered.MimeType);
        }
    }
}
