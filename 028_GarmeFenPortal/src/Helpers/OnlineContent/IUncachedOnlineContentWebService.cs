/*
 * Async operations over online content. They return metadata for all content or for one version
 * id, download a version by Guid or by ContentVersionId with a released flag, and list all
 * compatible content with every version's metadata.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalveDor.Core.ContentModels.V2;
using Pelvazo.Web.Core.OnlineContent;

namespace GarmeFen.Portal.Helpers.OnlineContent;

/// <summary>
/// Wrapper around the Online Content service.
///
/// This class is NOT cached.
/// </summary>
public interface IUncachedOnlineContentWebService
{
    Task<List<ContentWithLatestVersionMetadata>> ContentMetadata();
    Task<ContentWithLatestVersionMetadata> ContentMetadata(Guid contentVersionId);

    Task<DownloadContentVersion> DownloadContent(Guid contentVersionId);
    Task<DownloadContentVersion> DownloadContent(ContentVersionId contentVersionId, bool isReleased);
    Task<List<ContentWithAllVersionsMetadata>> AllCompatibleContent();
}
