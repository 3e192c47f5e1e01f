/*
 * Declares asynchronous calls to an online content service. They list content with its
 * latest-version metadata, fetch one version's metadata, download a version, and list all
 * compatible content with every version.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalveDor.Core.ContentModels.V2;

namespace Pelvazo.Web.Core.OnlineContent
{
    public interface IOnlineContentWebService
    {
        Task<List<ContentWithLatestVersionMetadata>> ContentMetadata();
        Task<ContentWithLatestVersionMetadata> ContentMetadata(Guid contentVersionId);
        Task<DownloadContentVersion> DownloadContent(Guid contentVersionId);
        /// <summary>
        /// This download overload takes a ContentVersionId and a releasedOnly flag instead of a raw
        /// Guid.
        /// </summary>
        Task<DownloadContentVersion> DownloadContent(ContentVersionId contentVersionId, bool releasedOnly);
        Task<List<ContentWithAllVersionsMetadata>> AllCompatibleContent();
    }
}
