/*
 * Returns, as a plain string, the title that the injected evaluator computes for the titled
 * resource supplied to this controller.
 */
using System.Web.Mvc;
using GarmeFen.Portal.Models;
using GarmeFen.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [ResourceController]
    public class ResourceTitleController : Controller
    {
        private readonly ITitleEvaluator _titleEvaluator;
        private readonly IHasTitle _titledResource;

        public ResourceTitleController(ITitleEvaluator titleEvaluator,
            IHasTitle titledResource)
        {
            _titleEvaluator = titleEvaluator;
            _titledResource = titledResource;
        }

        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        [CreateNewViewState]
        public string Title()
        {
            // The result is written as the response content, and the route accepts viewers and
            // starts a new view state.
            return _titleEvaluator.EvaluateTitle(_titledResource); 
        }


    }
}
