/*
 * Installs and uninstalls content by version or installed id, and lists metadata for installed
 * content and for all content with its latest version.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalveDor.Core.ContentModels.V2;
using GarmeFen.Core.Contents;

namespace Pelvazo.Web.Core.Content
{
    public interface IContentInstaller
    {
        List<InstalledContentMetadata> GetAllInstalledContentMetadata();
        Task<InstalledContentId> InstallContent(Guid contentVersionId);
        /// <summary>
        /// Takes the id that the install methods return.
        /// </summary>
        void UninstallContent(InstalledContentId installedContentId);
        Task<List<ContentWithLatestVersionMetadata>> GetAllContentMetadata();
        Task<InstalledContentId> InstallIfNecessary(Guid contentVersionId);
    }
}
