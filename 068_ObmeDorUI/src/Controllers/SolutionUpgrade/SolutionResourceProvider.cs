/*
 * Fetches solution content from the online content service in one of two ways. It either resolves
 * the latest version for a solution key and content status first, or downloads directly by version
 * id. It logs the search and the downloaded name and version.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Web.Core.OnlineContent;
using GalveDor.Core.ContentModels.V2;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class SolutionResourceProvider : ISolutionResourceProvider
    {
        private readonly ILogger _logger;

        private readonly IOnlineContentWebService _contentService;

        private readonly ILatestOnlineContentProvider _latestContentProvider;

        public SolutionResourceProvider(ILogger logger,
                                        IOnlineContentWebService contentService,
                                        ILatestOnlineContentProvider latestContentProvider)
        {
            _logger = logger;
            _contentService = contentService;
            _latestContentProvider = latestContentProvider;
        }
        /// <summary>
        /// Thrown by the key-based overload when no version can be found for the key.
        /// </summary>
        public class SolutionDownloadException : Exception
        {
            public SolutionDownloadException(string message) : base(message)
            {
            }
        }

        public async Task<DownloadContentVersion> DownloadContent(string solutionKey, ContentStatus contentStatus)
        {
            _logger.Information("Searching for solution {SolutionKey} ({ContentStatus})", solutionKey, contentStatus);

            // OrNull turns an empty result into null, and the ?? then turns that into a
            // SolutionDownloadException carrying the key.
            ContentVersionId contentVersionId =
                (await _latestContentProvider.ContentVersionId(solutionKey, contentStatus)
                                             .ConfigureAwait(false)).OrNull()
             ?? throw new SolutionDownloadException("Failed to find a solution with key (" + solutionKey + ")");

            // Only ContentStatus.ReleasedOnly maps to releasedOnly = true; every other status
            // downloads with false.
            return await DownloadContent(contentVersionId, contentStatus == ContentStatus.ReleasedOnly);
        }

        public async Task<DownloadContentVersion> DownloadContent(ContentVersionId contentVersionId, bool releasedOnly)
        {
            DownloadContentVersion download = await _contentService.DownloadContent(contentVersionId, releasedOnly)
                                                                   .ConfigureAwait(false);

            // Logged only after the download returns, so a download that throws logs nothing here.
            _logger.Information("Downloaded solution {SolutionKey} v{SolutionVersion}",
                                download.ContentMetadataJson.Name,
                                download.VersionMetadataJson.Version);

            return download;
        }
    }
}
