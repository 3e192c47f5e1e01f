/*
 * Lists, installs and uninstalls content packages from an online content service. To install, it
 * fetches metadata for a version id, downloads the latest version named in that metadata, and
 * writes it to the repository under a system user context. It then broadcasts
 * NewContentInstalledEvent. InstallIfNecessary first looks for the same type, key and version in
 * the repository and returns that id if found. The permission check runs in the listing and
 * uninstall methods and inside the private install step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.OnlineContent;
using GalveDor.Core.ContentModels.V2;
 

namespace Pelvazo.Web.Core.Content
{
     
    public class ContentInstaller:IContentInstaller
    {
        private readonly IOnlineContentWebService _onlineContentWebService;
        private readonly IContentRepository _contentRepository;
        private readonly ISecurityService _securityService;
        private readonly IOrganization _organization;
        private readonly IUserProvider _user;
        private readonly IClientMessageSender _messageSender;
        private readonly ILogger _logger;

        public ContentInstaller(IOnlineContentWebService onlineContentWebService, IContentRepository contentRepository, ISecurityService securityService, IOrganization organization, IUserProvider user, IClientMessageSender messageSender, ILogger logger)
        {
            _onlineContentWebService = onlineContentWebService;
            _contentRepository = contentRepository;
            _securityService = securityService;
            _organization = organization;
            _user = user;
            _messageSender = messageSender;
            _logger = logger;
        }

        public List<InstalledContentMetadata> GetAllInstalledContentMetadata()
        {
            // The permission check runs before the repository is read.
            EnsureHaveEnoughPermission();
            return _contentRepository.GetAllInstalledContentMetadata().ToList();
        }

        public async Task<InstalledContentId> InstallContent(Guid contentVersionId)
        {
            // This path always installs, even when the same version is already in the repository.
            var content = await _onlineContentWebService.ContentMetadata(contentVersionId).ConfigureAwait(false);
            return await InstallContent(content).ConfigureAwait(false);
        }

        public async Task<InstalledContentId> InstallIfNecessary(Guid contentVersionId)
        {
            var content = await _onlineContentWebService.ContentMetadata(contentVersionId).ConfigureAwait(false);
            // A null result from the lookup leads to an install. Otherwise the existing id is
            // returned without downloading or broadcasting.
            return AlreadyInstalledContentId(content) ?? await InstallContent(content).ConfigureAwait(false);
        }

        private InstalledContentId AlreadyInstalledContentId(ContentWithLatestVersionMetadata content)
        {
            var logger = _logger.ForContext("ContentKey", content.ContentMetadata.ContentKey).ForContext("ContentVersionId", content.LatestVersionMetadata.Id);
            // Returning null for a version in testing makes InstallIfNecessary install it again
            // each time.
            if (content.LatestVersionMetadata.ApprovalStatus == ContentVersionApprovalStatus.Testing)
            {
                logger.Information(
                    "Ignore checking for existing content because latest version is in testing: {ContentKey} ({ContentVersionId})",
                    content.ContentMetadata.ContentKey, content.LatestVersionMetadata.Id);
                return null;
            }
            logger.Information("Checking for existing content: {ContentKey} ({ContentVersionId})", content.ContentMetadata.ContentKey, content.LatestVersionMetadata.Id);

            // The match needs type, key and exact version number, so a different installed version
            // of the same key gives null.
            var installedContent = _contentRepository.GetInstalledContentMetadata(content.ContentMetadata.Type, content.ContentMetadata.ContentKey, content.LatestVersionMetadata.Version);
            if (installedContent != null)
            {
                logger.Information("Found installed content {ContentKey} released on ({ReleaseDate})", content.ContentMetadata.ContentKey, installedContent.VersionMetadata.ReleaseDate);
                return installedContent.InstalledContentId;
            }
            logger.Information("Content not installed: {ContentKey} ({ContentVersionId})", content.ContentMetadata.ContentKey, content.LatestVersionMetadata.Id);
            return null;
        }


        private async Task<InstalledContentId> InstallContent(ContentWithLatestVersionMetadata content)
        {
            // The id to download is the latest version id from the fetched metadata, not the
            // caller's argument itself.
            var contentVersionId = content.LatestVersionMetadata.Id;
            _logger.Information("Installing content: {ContentKey} ({ContentVersionId})", content.ContentMetadata.ContentKey, content.LatestVersionMetadata.Id);
            // Checked before downloading, so nothing is fetched without permission.
            EnsureHaveEnoughPermission();
            var downloadedContent = await _onlineContentWebService.DownloadContent(contentVersionId).ConfigureAwait(false);
            // The using block disposes the context when the block exits, also when
            // InstallContentVersion throws.
            using (new SystemUserContext())
            {
                var installedId = _contentRepository.InstallContentVersion(downloadedContent.ContentMetadataJson, downloadedContent.VersionMetadataJson, downloadedContent.Content);
                // The broadcast happens only after InstallContentVersion returns; if it throws, no
                // event is sent.
                _messageSender.Broadcast(new NewContentInstalledEvent(contentVersionId));
                return installedId;
            }
        }

        public void UninstallContent(InstalledContentId installedContentId)
        {
            EnsureHaveEnoughPermission();
            _contentRepository.UninstallContent(installedContentId);
        }

        private void EnsureHaveEnoughPermission()
        {
            // Managing content requires the PlaceItemInSolution design permission on the
            // organization for the current user.
            if (!_securityService.CanPerform(_organization, ResourceDesignPermissionAction.PlaceItemInSolution, _user.User))
                throw new SecurityException("You do not have permission to manage online contents.", SecurityText.NoPermissionToManageContents);
        }

        public Task<List<ContentWithLatestVersionMetadata>> GetAllContentMetadata()
        {
            EnsureHaveEnoughPermission();
            // The web service task is returned without awaiting; the permission check runs
            // synchronously before it starts.
            return _onlineContentWebService.ContentMetadata();
        }
    }
}
