/*
 * Serves data-source previews to the client. Row-limited previews of a virtual table or of a SQL
 * expression come back as JSON, while unlimited previews are turned into downloadable files. A SQL
 * download takes two requests: PrepareDownloadPreviewSql parks the SQL text in the shared cache
 * under a fresh GUID, and DownloadPreviewSql, an HTTP GET, reads that entry back, removes it and
 * builds the file. Every call works against the single injected data source, and each download
 * path runs inside downloadNotifier.NotifyAfter.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Caching;
using System.Web.Mvc;

using Pelvazo.Attributes;
using Pelvazo.Caching;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Models.Preview;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [TypeScriptService]
    [Lock(LockType.Mutate)]
    public class DataSourcePreviewController : Controller
    {
        private readonly IPreviewFileGenerator previewFileGenerator;
        private readonly IDataSourceResourceTablePreviewer dataSourceResourceTablePreviewer;
        private readonly IDataSourcePreviewGenerator dataSourcePreviewGenerator;
        private readonly IDownloadNotifier downloadNotifier;
        private readonly IDataSourceSqlPreviewGenerator dataSourceSqlPreviewGenerator;
        private readonly ICacheProvider cache;
        private readonly IConfiguredDataSource dataSource;

        public DataSourcePreviewController(
            IPreviewFileGenerator previewFileGenerator,
            IDataSourceResourceTablePreviewer dataSourceResourceTablePreviewer,
            IDataSourcePreviewGenerator dataSourcePreviewGenerator,
            IDownloadNotifier downloadNotifier,
            IDataSourceSqlPreviewGenerator dataSourceSqlPreviewGenerator,
            ICacheProvider cache,
            IConfiguredDataSource dataSource
        )
        {
            this.previewFileGenerator = previewFileGenerator;
            this.dataSourceResourceTablePreviewer = dataSourceResourceTablePreviewer;
            this.dataSourcePreviewGenerator = dataSourcePreviewGenerator;
            this.downloadNotifier = downloadNotifier;
            this.dataSourceSqlPreviewGenerator = dataSourceSqlPreviewGenerator;
            this.cache = cache;
            this.dataSource = dataSource;
        }

        /// <summary>
        /// Table ids arrive as encoded strings and are parsed with VirtualTableId.Parse before
        /// being handed to the generator together with the caller's row limit.
        /// </summary>
        public Task<JsonNetResult<IPreviewResultViewModel>> Preview(
            string tableId,
            int rowLimit,
            CancellationToken cancellationToken
        ) => JsonNetResult.Create(dataSourcePreviewGenerator.Preview(dataSource, VirtualTableId.Parse(tableId), rowLimit, cancellationToken));

        [HttpGet]
        public Task<ActionResult> DownloadPreview(
            string tableId,
            CancellationToken cancellationToken
        ) => downloadNotifier.NotifyAfter(() => GetPreviewFile(
            tableId,
            cancellationToken
        ));

        public Task<JsonNetResult<IPreviewResultViewModel>> PreviewSql(
            string sqlExpression,
            int rowLimit,
            CancellationToken cancellationToken
        ) => JsonNetResult.Create(dataSourcePreviewGenerator.PreviewSql(dataSource, sqlExpression, rowLimit, cancellationToken));

        /// <summary>
        /// Returns a GUID that the client then passes to DownloadPreviewSql, so the GET request
        /// carries only the id and not the SQL text. The entry expires one minute after insertion,
        /// so a download started later than that gets a 400.
        /// </summary>
        public Guid PrepareDownloadPreviewSql(
            string sqlExpression
        )
        {
            try
            {
                var requestId = Guid.NewGuid();

                // NotRemovable priority keeps the entry from being evicted under memory pressure
                // before its one-minute absolute expiry.
                cache.Shared.Insert(
                    RequestIdCacheKey(requestId),
                    sqlExpression,
                    CacheDependencies.Manual,
                    CacheExpireType.Absolute,
                    TimeSpan.FromMinutes(1),
                    null,
                    CacheItemPriority.NotRemovable
                );

                return requestId;
            }
            catch (Exception ex)
            {
                // Failures here are also reported to downloadNotifier, then rethrown so the
                // request still fails.
                downloadNotifier.Failed(ex);
                throw;
            }
        }

        [HttpGet]
        public Task<ActionResult> DownloadPreviewSql(
            Guid requestId,
            CancellationToken cancellationToken
        ) => downloadNotifier.NotifyAfter(async () =>
        {
            var cacheKey = RequestIdCacheKey(requestId);
            var sqlExpression = cache.Shared[cacheKey] as string;

            // A missing entry means the id was never prepared, has expired or was already used,
            // and the client gets 400 Bad Request.
            if (sqlExpression == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            // Removing the entry before generating the file makes each request id single-use.
            cache.Shared.Remove(cacheKey);

            return await GetPreviewSqlFile(
                sqlExpression,
                cancellationToken
            );
        });

        /// <summary>
        /// Downloads ignore any row limit and ask for SourcePreviewSize.Unlimited. The raw tableId
        /// string also becomes the file name.
        /// </summary>
        private Task<ActionResult> GetPreviewFile(
            string tableId,
            CancellationToken cancellationToken
        ) => previewFileGenerator.GeneratePreviewFile(dataSourceResourceTablePreviewer.Preview(
            dataSource,
            VirtualTableId.Parse(tableId),
            Core.DomainModel.Preview.SourcePreviewSize.Unlimited,
            cancellationToken
        ), tableId);

        /// <summary>
        /// SQL downloads use the fixed name "query", since there is no table id to name the file
        /// after.
        /// </summary>
        private async Task<ActionResult> GetPreviewSqlFile(
            string sqlExpression,
            CancellationToken cancellationToken
        ) => await previewFileGenerator.GeneratePreviewFile(dataSourceSqlPreviewGenerator.Preview(
            dataSource,
            sqlExpression,
            Core.DomainModel.Preview.SourcePreviewSize.Unlimited,
            cancellationToken
        ), "query");

        /// <summary>
        /// The GUID's default string form is the whole cache key, and the insert, lookup and
        /// removal above all use it.
        /// </summary>
        private static string RequestIdCacheKey(Guid requestId) => requestId.ToString();
    }
}
