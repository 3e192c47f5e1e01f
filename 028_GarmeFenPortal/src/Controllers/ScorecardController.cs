/*
 * Serves consumer scorecard data and prepares drill-across navigation. Fetch stores the filter
 * string in the query-string filterer, evaluates the scorecard, turns the results into a view
 * model and then into the consumer view model returned as JSON. PrepareDrillAcross converts the
 * target view state key string into a ViewStateKey and passes the rest to the drill-across
 * service.
 */
using System;
using System.Web.Mvc;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Models.Scorecard;
using GarmeFen.Portal.ViewStates.Scorecard;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [ResourceController]
    public class ScorecardController : Controller
    {
        private readonly IScorecardResultBuilder _builder;
        private readonly IScorecardViewModelFactory _viewModelFactory;
        private readonly IScorecardDrillAcross _scorecardDrillAcross;
        private readonly IConsumerScorecardViewModelBuilder _consumerViewBuilder;
        private readonly IQueryStringFilterer _queryStringFilterer;

        public ScorecardController(
            IScorecardResultBuilder evaluator,
            IScorecardViewModelFactory viewModelFactory,
            IScorecardDrillAcross scorecardDrillAcross,
            IConsumerScorecardViewModelBuilder consumerViewBuilder,
            IQueryStringFilterer queryStringFilterer)
        {
            // The constructor parameter named evaluator is the result builder that Fetch calls
            // Evaluate on.
            _builder = evaluator;
            _viewModelFactory = viewModelFactory;
            _scorecardDrillAcross = scorecardDrillAcross;
            _consumerViewBuilder = consumerViewBuilder;
            _queryStringFilterer = queryStringFilterer;
        }


        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        [CreateNewViewState]
        public JsonNetResult<ConsumerScorecardViewModel> Fetch(string filter)
        {
            // The filter string is never passed to Evaluate; it is handed to the filterer before
            // evaluation, and that order is kept here.
            _queryStringFilterer.SetFilter(filter);

            var scResults = _builder.Evaluate();
            var viewModel = _viewModelFactory.Create(scResults);
            return JsonNetResult.Create(_consumerViewBuilder.Build(viewModel));
        }

        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        public void PrepareDrillAcross(Guid sourceNodeId, Guid drillTargetId, string drillTargetViewStateKey)
        {
            // A void action gives the client an empty response in ASP.NET MVC, so any outcome is
            // only a side effect of the drill-across service.
            _scorecardDrillAcross.PrepareDrillAcrossResource(sourceNodeId, drillTargetId, new ViewStateKey(drillTargetViewStateKey));
        }
    }
}
