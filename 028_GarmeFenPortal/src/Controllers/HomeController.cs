/*
 * Renders the portal's main single-page view for three entry points: the organization home with
 * its Welcome, Favorites and View routes, shared links, and search. Each action asks the
 * view-model builder for a fresh HomeViewModel and passes it through IndexResult, which adds
 * branding data and always renders the "Index" view. Index and Share first check that reporting is
 * licensed. Index and Search also give the page an organization-scoped base URL.
 */
using Pelvazo.Web.Core.Routing;
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;

using GarmeFen.Licensing;
using Pelvazo.Web.Core;

using GarmeFen.Portal.Models;
using GarmeFen.Core;
using GarmeFen.Portal.Filters;
using GarmeFen.Portal.Pages.Diagnostics;
using GarmeFen.Core.Security;

using Pelvazo.Text;

namespace GarmeFen.Portal.Controllers
{
	/// <summary>
	/// Session state is required, so every action here runs with read/write session access for the
	/// request.
	/// </summary>
	[SessionState(SessionStateBehavior.Required)]
	public class HomeController : Controller
	{
		private readonly IHomeViewModelBuilder viewModelBuilder;
		private readonly ILicensedFeaturesProvider licensedFeaturesProvider;
		private readonly IBrandingParameters brandingParameters;
		private readonly ApplicationVirtualPath applicationVirtualPath;
		private readonly IOrganizationSource organizationSource;

		public HomeController(IHomeViewModelBuilder viewModelBuilder, ILicensedFeaturesProvider licensedFeaturesProvider, IBrandingParameters brandingParameters,
			ApplicationVirtualPath applicationVirtualPath, IOrganizationSource organizationSource)
		{
			this.viewModelBuilder = viewModelBuilder;
			this.licensedFeaturesProvider = licensedFeaturesProvider;
			this.brandingParameters = brandingParameters;
			this.applicationVirtualPath = applicationVirtualPath;
			this.organizationSource = organizationSource;
		}

		[HttpGet]
		[PelvazoRoute("View/{*resourcePath}", OrganizationRoute = true, AllowViewer = true, EntryPath = true, CanBeEmbedded = true, AllowApiUser = true)]
		[PelvazoRoute("Welcome", OrganizationRoute = true, AllowViewer = true, EntryPath = true, CanBeEmbedded = true)]
		[PelvazoRoute("Favorites", OrganizationRoute = true, AllowViewer = true, EntryPath = true, CanBeEmbedded = true)]
		[RequiresDiagnostics(DiagnosticsConfig.ConsumerView)]
		public ActionResult Index()
		{
			// An installation without the reporting licence has nothing to view, so visitors are
			// sent to the Design action of the Resource controller instead of the viewer.
			if(!licensedFeaturesProvider.IsLicensed("Feature.Reporting"))
			{
				return RedirectToAction("Design", "Resource");
			}

			// The base URL lets the client build links under the current organization's path.
			ViewBag.BaseUrl = OrganizationBaseUrl;
			return IndexResult(viewModelBuilder.Create());
		}

		[HttpGet]
		[PelvazoRoute("Share/{linkId}/{slug}", EntryPath = true, AllowViewer = true, CanBeEmbedded = true)]
		public ActionResult Share(string linkId)
		{
			if(!licensedFeaturesProvider.IsLicensed("Feature.Reporting"))
			{
				return RedirectToAction("Design", "Resource");
			}

			var viewModel = viewModelBuilder.Create();
			// The link id tells the rendered page which shared link to open.
			viewModel.LinkId = linkId;
			return IndexResult(viewModel);
		}

		[HttpGet]
		[PelvazoRoute("Search/{*searchTerm}", OrganizationRoute = true, AllowViewer = true, EntryPath = true, CanBeEmbedded = true)]
		[RequiresDiagnostics(DiagnosticsConfig.ConsumerView)]
		public ActionResult Search()
		{
			ViewBag.BaseUrl = OrganizationBaseUrl;
			return IndexResult(viewModelBuilder.Create());
		}

		/// <summary>
		/// Built from the application's virtual path plus the organization's default-culture name,
		/// encoded for use as a path segment. A trailing slash is added so relative URLs resolve
		/// inside the organization's folder.
		/// </summary>
		private string OrganizationBaseUrl
		{ get
			{
				return applicationVirtualPath.Value.AddPathToUrl(organizationSource.Organization.Name.DefaultCultureValue.EncodeForUriPath()) + "/";
			}
		}

		private ActionResult IndexResult(HomeViewModel model)
		{
			// The favicon comes from the model while the title comes from branding, so all three
			// actions get the same page chrome.
			ViewBag.FavIconUrl = model.FavIconUrl;
			ViewBag.PageTitle = brandingParameters.ApplicationName;

			return View("Index", model);
		}
	}
}
