/*
 * Exports resources in two steps. PrepareExport checks the user's import/export permission, builds
 * a prepared set from the requested ids, summarizes it for the export popup, and stores the set in
 * session under a new GUID key. Export and ExportAsSystem later fetch the set by that key, build
 * the file, remove the key and tell the download notifier the download completed. If the key is
 * missing, they log it, report the failure to the notifier and throw not found. ClearExport
 * removes a prepared set without exporting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	[TypeScriptService]
	[PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
	public class ExportController : Controller
	{
		private readonly IDownloadNotifier _downloadNotifier;
		private readonly IResourceExportFileCreator _fileCreator;
		private readonly HttpSessionStateBase _session;
		private readonly IResourceTypeInfoManager _typeInfoManager;
		private readonly IOrganization _organization;
		private readonly ISecurityService _securityService;
		private readonly IResourceNameValidator _resourceNameValidator;
		private readonly IUserProvider _user;
		private readonly ILogger _log;

		public ExportController([NotNull] IResourceTypeInfoManager typeInfoManager, [NotNull] HttpSessionStateBase session, [NotNull] IResourceExportFileCreator fileCreator,
			[NotNull] IDownloadNotifier downloadNotifier, [NotNull] IOrganization organization, [NotNull] ISecurityService securityService,
			IResourceNameValidator resourceNameValidator, IUserProvider user, ILogger log)
		{
			_typeInfoManager = typeInfoManager ?? throw new ArgumentNullException(nameof(typeInfoManager));
			_session = session ?? throw new ArgumentNullException(nameof(session));
			_fileCreator = fileCreator ?? throw new ArgumentNullException(nameof(fileCreator));
			_downloadNotifier = downloadNotifier ?? throw new ArgumentNullException(nameof(downloadNotifier));
			_organization = organization ?? throw new ArgumentNullException(nameof(organization));
			_securityService = securityService ?? throw new ArgumentNullException(nameof(securityService));
			_resourceNameValidator = resourceNameValidator;
			_user = user;
			_log = log;
		}

		public JsonNetResult<ExportPopupViewModel> PrepareExport(IEnumerable<Guid> resourceIds, bool exportAsSystem = false, ExportVersion exportVersion = ExportVersion.Latest)
		{
			// The check uses the current organization and user, and a denied request gets a 403
			// whose Data carries a "Reason" entry.
			if (!_securityService.CanPerform(_organization, OrganizationPermissionAction.ImportExport, _user.User))
			{
				var exception = new HttpException(403, ExportText.Message_InsufficientPermissionToExport);
				exception.Data.Add("Reason", "Insufficient permission to export");
				throw exception;
			}

			var resources = new PreparedExportResourceSet(resourceIds);
			// The key's string form is the session key at the store below, and callers must pass
			// that same string back to Export or ExportAsSystem.
			var exportKey = Guid.NewGuid();
			// Licensed resources are grouped by solution name, giving one entry per solution with
			// the names of its resources.
			var licensed = resources.LicensedResources.GroupBy(r => r.Properties.SolutionName).Select(g => new SolutionResourcesViewModel {
				SolutionName = g.Key,
				Resources = g.Select(r => r.Name.Value),
			}).ToList();
			var model = new ExportPopupViewModel
			{
				ExportKey = exportKey,
				ResourceCount = resources.AllResources.Count(r => _typeInfoManager.GetTypeInfo(r.GetType()).IsExportable),
				LicensedResources = licensed,
			};
			model.InaccessibleResources = resources.InaccessibleResources.Select(r => r.Name.Value).ToList();
			model.SupportingResources = resources.SupportingResources.Select(r => r.Name.Value).ToList();
			model.SupportingResourcesWithInvalidPath = SupportingResourcesWithInvalidPath(resources).ToList();
			model.ExportAsSystem = exportAsSystem;
			model.ExportVersion = exportVersion;
			// The set is stored only after the model is built, so a throw anywhere above leaves
			// nothing in session.
			_session[exportKey.ToString()] = resources;
			return JsonNetResult.Create(model);
		}

		private IEnumerable<string> SupportingResourcesWithInvalidPath(IPreparedResourceSet resourceSet)
		{
			// The first resource serves as the root that supporting paths are measured from, and
			// an empty set yields no invalid paths.
			var root = resourceSet.AllResources.FirstOrDefault();
			if (root == null)
			{
				return Enumerable.Empty<string>();
			}

			return resourceSet.SupportingResources.Where(resource => HasInvalidRelativePath(resource, root)).Select(resource => resource.Properties.FolderPathWithName);
		}

		private bool HasInvalidRelativePath(Resource resource, Resource root)
		{
			// A resource is flagged if any name in its relative conflict path list fails the name
			// validator.
			return ResourcePaths.BuildRelativeConflictPathList(resource.Properties, root.Properties).Any(name => _resourceNameValidator.ValidateResourceName(name) != NameValidateStatus.Success);
		}

		[HttpGet]
		public FileResult Export(string exportKey, bool includeSupporting = true, ExportVersion exportVersion = ExportVersion.Latest)
		{
			// The as-cast treats a missing entry and an entry of another type the same way: both
			// give null and take the not-found path.
			var resourceSet = _session[exportKey] as IPreparedExportResourceSet;
			if (resourceSet == null)
			{
				_log.Information("Failed to export resources: resource set missing from session");
				var notFoundException = new NotFoundException(ExportText.Message_ExportNotFound);
				_downloadNotifier.Failed(notFoundException);
				throw notFoundException;
			}

			// The file is created before the key is cleared, so if Create throws the prepared set
			// stays in session and Completed is never called.
			var file = _fileCreator.Create(resourceSet, includeSupporting, exportVersion);
			ClearExport(exportKey);
			_downloadNotifier.Completed();
			return File(file.Data, file.MimeType, file.FileName);
		}

		[HttpGet]
		public FileResult ExportAsSystem(string exportKey, bool includeSupporting = true)
		{
			var resourceSet = _session[exportKey] as IPreparedExportResourceSet;
			if (resourceSet == null)
			{
				_log.Information("Failed to export resources: resource set missing from session");
				var notFoundException = new NotFoundException(ExportText.Message_ExportNotFound);
				_downloadNotifier.Failed(notFoundException);
				throw notFoundException;
			}

			// The version is always Latest, since this action takes no version parameter.
			var file = _fileCreator.CreateSystemExport(resourceSet, includeSupporting, ExportVersion.Latest);
			ClearExport(exportKey);
			_downloadNotifier.Completed();
			return File(file.Data, file.MimeType, file.FileName);
		}

		public void ClearExport(string exportKey)
		{
			_session.RemoveSafe(exportKey);
		}
	}
}
