/*
 * Serves resource downloads for an organization: generated PDF, Excel, CSV and chart-image files,
 * stored blobs, a live Excel file, and the list of download options a user may see. Each file
 * action checks the caller's distribute permission through the security service before content is
 * returned, and all but Blob run inside the download notifier. Missing resources are logged at
 * information level and answered with NotFoundException, while lacking permission yields HTTP 403.
 * The four generated formats share GenerateFile and differ only in the FileFormat passed and, for
 * CSV, in also admitting API users.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Api.Controllers;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    [PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
    public class DownloadController : Controller
    {
        /// <summary>
        /// Dependencies are only stored here; the body does no null checks of its own beyond the
        /// NotNull marks.
        /// </summary>
        public DownloadController(
            [NotNull] IUserResourceService resourceService,
            [NotNull] IDownloadFileGenerator fileGenerator,
            [NotNull] IViewStateRepository viewStateRepository,
            [NotNull] IDownloadOptionItemProvider downloadOptionItemProvider,
            [NotNull] IResourcePathLoader resourceLoader,
            [NotNull] ISecurityService securityService,
            [NotNull] IDownloadableBlobTypeValidator downloadableBlobTypeValidator,
            [NotNull] IDownloadNotifier downloadNotifier,
            [NotNull] IUserProvider user,
            [NotNull] ILogger log,
            [NotNull] ExternalUrl externalUrl,
            [NotNull] IOrganization organization)
        {
            _resourceService = resourceService;
            _fileGenerator = fileGenerator;
            _viewStateRepository = viewStateRepository;
            _downloadOptionItemProvider = downloadOptionItemProvider;
            _resourceLoader = resourceLoader;
            _securityService = securityService;
            _downloadableBlobTypeValidator = downloadableBlobTypeValidator;
            _downloadNotifier = downloadNotifier;
            _user = user;
            _log = log;
            _externalUrl = externalUrl;
            _organization = organization;
        }

        private readonly IUserResourceService _resourceService;
        private readonly IDownloadFileGenerator _fileGenerator;
        private readonly IViewStateRepository _viewStateRepository;
        private readonly IDownloadOptionItemProvider _downloadOptionItemProvider;
        private readonly IResourcePathLoader _resourceLoader;
        private readonly ISecurityService _securityService;
        private readonly IDownloadableBlobTypeValidator _downloadableBlobTypeValidator;
        private readonly IDownloadNotifier _downloadNotifier;
        private readonly IUserProvider _user;
        private readonly ILogger _log;
        private readonly ExternalUrl _externalUrl;
        private readonly IOrganization _organization;

        [HttpGet]
        [PelvazoRoute("/Pdf/{*resourcePath}")]
        [Download]
        public FileContentResult Pdf(IResourcePath resourcePath, string state = null, bool forceDownload = false)
            => GenerateFile(resourcePath, state, FileFormat.Pdf, forceDownload);

        [HttpGet]
        [PelvazoRoute("/Excel/{*resourcePath}")]
        [Download]
        public FileContentResult Excel(IResourcePath resourcePath, string state = null, bool forceDownload = false)
            => GenerateFile(resourcePath, state, FileFormat.Excel, forceDownload);

        [HttpGet]
        [PelvazoRoute("/Csv/{*resourcePath}", AllowApiUser = true)]
        [Download]
        public FileContentResult Csv(IResourcePath resourcePath, string state = null, bool forceDownload = false)
            => GenerateFile(resourcePath, state, FileFormat.Csv, forceDownload);

        [HttpGet]
        [PelvazoRoute("/ChartImage/{*resourcePath}")]
        [Download]
        public FileContentResult ChartImage(IResourcePath resourcePath, string state = null, bool forceDownload = false)
            => GenerateFile(resourcePath, state, FileFormat.ChartImage, forceDownload);

        /// <summary>
        /// viewStateKey is the state query value; when set, the resource comes from saved view
        /// state rather than the path, so the file reflects that view.
        /// </summary>
        private FileContentResult GenerateFile(IResourcePath resourcePath, string viewStateKey, FileFormat fileFormat, bool forceDownload)
        {
            return _downloadNotifier.NotifyAfter(() =>
            {
                var resource = GetResource(resourcePath, viewStateKey);
                // A null resource ends the request as not found; the log line carries the
                // view-state key only when one was given.
                if (resource == null)
                {
                    var logger = viewStateKey == null
                        ? _log
                        : _log.ForContext("ViewStateKey", viewStateKey);

                    logger.Information("Failed to generate {FileFormat}: Couldn't find resource {ResourcePath}", fileFormat, resourcePath.ToString());

                    throw new NotFoundException();
                }

                // Permission is checked before refresh and generation, so a user without
                // distribute rights triggers no generation work.
                EnsurePermissionToDownload(resource.Properties);

                // Content is refreshed before CreateFile so the generator works from refreshed
                // data, including for a resource restored from view state.
                resource.RefreshResourceContent();
                var file = _fileGenerator.CreateFile(fileFormat, resource);
                // A null file from the generator is also answered as not found, logged with the
                // resource's id, default-culture name and type.
                if (file == null)
                {
                    _log
                        .ForContext("ResourceId", resource.Id)
                        .ForContext("ResourceName", resource.Name.DefaultCultureValue)
                        .ForContext("ResourceType", resource.ResourceTypeName)
                        .Information("Failed to generate {FileFormat}: resulting file was null", fileFormat);

                    throw new NotFoundException();
                }

                // Passing a file name to File makes MVC send an attachment disposition, so the
                // browser saves the file instead of showing it.
                if (forceDownload)
                    return File(file.Data, file.MimeType, file.FileName);

                // We attach the filename like this so that it can be copied to new windows.
                Response.AppendHeader("Content-Disposition", new ContentDispositionHeaderValue("inline") { FileName = file.FileName }.ToString());

                // Without a download name MVC adds no disposition of its own, so the inline header
                // appended above is the one the browser sees.
                return File(file.Data, file.MimeType);
            });
        }

        private Resource GetResource(IResourcePath resourcePath, string viewStateKey)
        {
            // A non-null key loads the view state and takes its resource when the state is an
            // IResourceViewState; the Or branch reads the resource by path within the current
            // organization.
            return MaybeEx.Maybe(viewStateKey).Select(_ => (_viewStateRepository.Load(viewStateKey) as IResourceViewState)?.Resource)
                .Or(() => _resourceLoader.GetResourceForRead(resourcePath, _organization));
        }

        [HttpGet]
        [NoCache]
        public JsonNetResult<IReadOnlyList<DownloadOptionItem>> DownloadItems(Guid resourceId)
        {
            var resourceProperties = _resourceService.GetResourceProperties(resourceId);
            if (resourceProperties == null)
            {
                _log
                    .ForContext("ResourceId", resourceId)
                    .Information("Failed getting available download options: couldn't find resource");

                throw new NotFoundException();
            }

            var hasDistributePermission = _securityService.CanDistribute(resourceProperties, _user.User);
            // A user without distribute permission gets an empty list rather than a 403, so the
            // call succeeds with no options.
            var itemsEnumerable = hasDistributePermission
                ? _downloadOptionItemProvider.DownloadItems(resourceProperties)
                : new List<DownloadOptionItem>();

            return JsonNetResult.Create(itemsEnumerable);
        }

        [HttpGet]
        [NoCache]
        [PelvazoRoute("/Blob/{*resourcePath}")]
        public FileContentResult Blob(IResourcePath resourcePath)
        {
            // The pattern test fails both for a missing resource and for one that is not a Blob,
            // and both cases answer not found.
            if (!(_resourceLoader.GetResourceForRead(resourcePath, _organization) is Blob blob))
            {
                _log.Information("Failed to get Blob {ResourcePath}", resourcePath);
                throw new NotFoundException();
            }

            // The blob type is validated before the permission check; the file is then sent with
            // its own name, so as an attachment.
            _downloadableBlobTypeValidator.EnsureBlobSafeForDownload(blob);
            
            EnsurePermissionToDownload(blob.Properties);
            
            return File(blob.BinaryData, blob.MimeType, blob.FileName);
        }

        [HttpGet]
        [PelvazoRoute("/ExcelLive/{*resourcePath}")]
        [Download]
        public FileContentResult PelvazoLiveExcel(IResourcePath resourcePath)
        {
            // Unlike GenerateFile, this reads by path only and skips content refresh and the file
            // generator, building the file from the resource and the external URL.
            return _downloadNotifier.NotifyAfter(() =>
            {
                var resource = _resourceLoader.GetResourceForRead(resourcePath, _organization);
                if (resource == null)
                {
                    _log
                        .ForContext("ResourcePath", resourcePath)
                        .Information("Failed to generate ExcelLive: Couldn't find resource {ResourcePath}", resourcePath);

                    throw new NotFoundException();
                }

                EnsurePermissionToDownload(resource.Properties);
                var file = new PelvazoLiveExcelFile(resource, _externalUrl);

                // We attach the filename like this so that it can be copied to new windows.
                Response.AppendHeader("Content-Disposition", new ContentDispositionHeaderValue("inline") { FileName = file.FileName }.ToString());

                // The response is always inline, since this action has no forceDownload option.
                return File(file.Data, file.MimeType);
            });
        }

        /// <summary>
        /// Shared by every file action; the exception's Data carries a fixed English reason next to
        /// the localized message text.
        /// </summary>
        private void EnsurePermissionToDownload(ResourceProperties resourceProperties)
        {
            if (!_securityService.CanDistribute(resourceProperties, _user.User))
            {
                throw new HttpException(403, SecurityText.Message_InsufficientPermissionToDistribute)
                {
                    Data = {{"Reason", "Insufficient permission to distribute"}}
                };
            }
        }
    }
}
