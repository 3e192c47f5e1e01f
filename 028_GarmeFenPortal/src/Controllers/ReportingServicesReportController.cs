/*
 * Returns the report view model as JSON for a filter string. Fetch stores the filter in the
 * injected filterer before the builder runs, so any read of the filter during Create sees this
 * request's value.
 */
using System.Web.Mvc;
using GarmeFen.Portal.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [ResourceController]
    public class ReportingServicesReportController : Controller
    {
        private readonly IQueryStringFilterer queryStringFilterer;
        private readonly IReportingServicesReportViewModelBuilder viewModelBuilder;

        public ReportingServicesReportController(IQueryStringFilterer queryStringFilterer, IReportingServicesReportViewModelBuilder viewModelBuilder)
        {
            this.queryStringFilterer = queryStringFilterer;
            this.viewModelBuilder = viewModelBuilder;
        }

        [PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
        [CreateNewViewState]
        public JsonNetResult<ReportingServicesReportViewModel> Fetch(string filter)
        {
            // Must come before Create; swapping the two lines would build the model before this
            // request's filter is set.
            queryStringFilterer.SetFilter(filter);
            return JsonNetResult.Create(viewModelBuilder.Create());
        }
    }
}
