// Host stand-in for the vendor's online content service (the content catalogue and its downloads). That service is
// not on this machine and no file holds its address or API, so this stand-in offers no content: the catalogue is
// empty and a download fails as an online content failure.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GalveDor.Core.ContentModels.V2;
using Pelvazo.Web.Core.OnlineContent;

namespace GarmeFen.Portal.Helpers.OnlineContent;

[SingleInstance(As = [typeof(IUncachedOnlineContentWebService)])]
public class UncachedOnlineContentWebService : IUncachedOnlineContentWebService
{
    public Task<List<ContentWithLatestVersionMetadata>> ContentMetadata() =>
        Task.FromResult(new List<ContentWithLatestVersionMetadata>());

    public Task<ContentWithLatestVersionMetadata> ContentMetadata(Guid contentVersionId) =>
        Task.FromResult<ContentWithLatestVersionMetadata>(null);

    public Task<DownloadContentVersion> DownloadContent(Guid contentVersionId) =>
        throw new OnlineContentException($"Content version {contentVersionId} is not available: the online content service is not reachable.");

    public Task<DownloadContentVersion> DownloadContent(ContentVersionId contentVersionId, bool isReleased) =>
        throw new OnlineContentException($"Content version {contentVersionId} is not available: the online content service is not reachable.");

    public Task<List<ContentWithAllVersionsMetadata>> AllCompatibleContent() =>
        Task.FromResult(new List<ContentWithAllVersionsMetadata>());
}
