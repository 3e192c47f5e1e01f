/*
 * Returns a printable file for a resource. The resource is taken from a stored view state when a
 * state key is supplied, or otherwise loaded for reading by its path within the current
 * organization. The printer output is sent with its own MIME type, and the work runs inside a
 * user-action logging scope.
 */
using System;
using System.Web.Mvc;
using Serilog;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	public class PrintResourceController : Controller
	{
		private readonly IViewStateRepository viewStateRepository;
		private readonly IResourcePathLoader resourcePathLoader;
		private readonly IUserActionLogger userActionLogger;
		private readonly IFilePrinter<Resource> resourcePrinter;
		private readonly IOrganization organization;
		private readonly ILogger log;

		public PrintResourceController(IViewStateRepository viewStateRepository, IResourcePathLoader resourcePathLoader, IUserActionLogger userActionLogger, IFilePrinter<Resource> resourcePrinter, IOrganization organization, ILogger log)
		{
			this.viewStateRepository = viewStateRepository;
			this.resourcePathLoader = resourcePathLoader;
			this.userActionLogger = userActionLogger;
			this.resourcePrinter = resourcePrinter;
			this.organization = organization;
			this.log = log;
		}

		[PelvazoRoute("Resource/Print/{*resourcePath}", OrganizationRoute = true, AllowViewer = true)]
		[HttpGet]
		public FileContentResult Print(IResourcePath resourcePath, String state = null)
		{
			// A view state that is not an IResourceViewState contributes no resource. With no
			// state key, the resource is always loaded from the path.
			var resource = state.Maybe()
				.Select(s => (viewStateRepository.Load(s) as IResourceViewState)?.Resource)
				.Or(() => resourcePathLoader.GetResourceForRead(resourcePath, organization));

			if(resource == null)
			{
				((state == null) ? log: log.ForContext("ViewState", state))
					.Information("Failed to print resource: couldn't find resource {ResourcePath}", resourcePath);

				throw new NotFoundException();
			}

			// The Print scope wraps both rendering and building the file result, so the logged
			// action covers the whole print.
			using(userActionLogger.Print(resource.Properties))
			{
				var printDocument = resourcePrinter.Print(resource.Name.Value, resource);
				return File(printDocument.Data, printDocument.MimeType);
			}
		}
	}
}
