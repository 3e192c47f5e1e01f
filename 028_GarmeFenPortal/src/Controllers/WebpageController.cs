/*
 * Returns, as JSON, the webpage view model built by the injected factory. The load route runs
 * under an organization route, allows viewers and creates a new view state.
 */
using System.Web.Mvc;
using GarmeFen.Portal.Models.Webpages;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	[ResourceController]
	public class WebpageController : Controller
	{
		private readonly IWebpageViewModelFactory _viewModelFactory;

		public WebpageController(IWebpageViewModelFactory viewModelFactory)
		{
			_viewModelFactory = viewModelFactory;
		}

		[PelvazoRoute(OrganizationRoute = true, AllowViewer = true), CreateNewViewState]
		public JsonNetResult<WebpageViewModel> Load()
		{
			return JsonNetResult.Create(_viewModelFactory.Create());
		}
	}
}
