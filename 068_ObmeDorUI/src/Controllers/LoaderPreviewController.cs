/*
 * Serves previews for the current pipeline's loader, covering either the whole source or one table
 * of a model data source. Each comes as row-limited JSON or as an unlimited downloadable file
 * named after the pipeline. Data sources are looked up by id in the read-only model and wrapped in
 * a DataSourceInstanceReference before being passed on. PreviewTable first checks the data
 * source's package license and answers with an error view model when it is neither licensed nor in
 * trial. Cached preview state can be dropped through InvalidatePreview.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Preview;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [TypeScriptService]
    [Lock(LockType.Mutate)]
    public class LoaderPreviewController : Controller
    {
        private readonly IDependencyUpdatingLoaderSourcePreviewer loaderSourcePreviewer;
        private readonly IPreviewFileGenerator previewFileGenerator;
        private readonly IPipeline pipeline;
        private readonly ILoaderPreviewGenerator loaderPreviewGenerator;
        private readonly IReadOnlyModel model;
        private readonly IDownloadNotifier downloadNotifier;
        private readonly ILoaderPreviewInvalidator loaderPreviewInvalidator;
        private readonly IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider;

        public LoaderPreviewController(
            IDependencyUpdatingLoaderSourcePreviewer loaderSourcePreviewer,
            IPreviewFileGenerator previewFileGenerator,
            IPipeline pipeline,
            ILoaderPreviewGenerator loaderPreviewGenerator,
            IReadOnlyModel model,
            IDownloadNotifier downloadNotifier,
            ILoaderPreviewInvalidator loaderPreviewInvalidator,
            IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider
        )
        {
            this.loaderSourcePreviewer = loaderSourcePreviewer;
            this.previewFileGenerator = previewFileGenerator;
            this.pipeline = pipeline;
            this.loaderPreviewGenerator = loaderPreviewGenerator;
            this.model = model;
            this.downloadNotifier = downloadNotifier;
            this.loaderPreviewInvalidator = loaderPreviewInvalidator;
            this.dataSourceLicenseUsageProvider = dataSourceLicenseUsageProvider;
        }

        /// <summary>
        /// Takes a different lock type from the class-level Mutate lock. CancellationToken.None
        /// means the invalidation is not cut short if the request is aborted.
        /// </summary>
        [Lock(LockType.MutateReadAccess)]
        public async Task InvalidatePreview()
        {
            await loaderPreviewInvalidator.InvalidatePreview(pipeline, CancellationToken.None);
        }

        public Task<JsonNetResult<IPreviewResultViewModel>> Preview(
            int rowLimit,
            CancellationToken cancellationToken
        ) => JsonNetResult.Create(loaderPreviewGenerator.Preview(
            rowLimit,
            false,
            cancellationToken
        ));

        /// <summary>
        /// An invalid data source skips the license check and goes straight to the preview. The
        /// license lookup casts the resolved source to IDataSourceProxyConnectionInfo, so a source
        /// of another type throws InvalidCastException.
        /// </summary>
        public async Task<JsonNetResult<IPreviewResultViewModel>> PreviewTable(
            Guid dataSourceId,
            string encodedTableId,
            int rowLimit,
            CancellationToken cancellationToken
        )
        {
            var dataSource = CreateDataSourceProxy(dataSourceId);
            if (dataSource.IsValid &&
                !(await dataSourceLicenseUsageProvider.GetLicenseUsage(
                        ((IDataSourceProxyConnectionInfo)dataSource.Resolve()).PackageId,
                        cancellationToken
                    )).IsLicensedOrInTrialPeriod
            )
            {
                // The cast to the interface makes this result's type match the
                // JsonNetResult<IPreviewResultViewModel> returned by the success path.
                return JsonNetResult.Create((IPreviewResultViewModel)new PreviewErrorViewModel(ModellerText.DataSourceNotLicensed_Message));
            }

            var tableId = VirtualTableId.Parse(encodedTableId);

            return await JsonNetResult.Create(loaderPreviewGenerator.PreviewSpecificTable(
                dataSource,
                tableId,
                rowLimit,
                cancellationToken
            )).ConfigureAwait(false);
        }

        /// <summary>
        /// File generation runs inside downloadNotifier.NotifyAfter, the same as in
        /// DownloadTablePreview below.
        /// </summary>
        [HttpGet]
        public Task<ActionResult> DownloadPreview(
            CancellationToken cancellationToken
        ) => downloadNotifier.NotifyAfter(() => GetPreviewFile(
            cancellationToken
        ));

        [HttpGet]
        public Task<ActionResult> DownloadTablePreview(
            Guid dataSourceId,
            string encodedTableId,
            CancellationToken cancellationToken
        ) => downloadNotifier.NotifyAfter(() => GetTablePreview(
            dataSourceId,
            encodedTableId,
            cancellationToken
        ));

        /// <summary>
        /// Downloads the whole source with SourcePreviewSize.Unlimited. The file is named from the
        /// pipeline's display name, so a pipeline called Sales gives "Sales - Source".
        /// </summary>
        private Task<ActionResult> GetPreviewFile(
            CancellationToken cancellationToken
        ) => previewFileGenerator.GeneratePreviewFile(loaderSourcePreviewer.Preview(
            SourcePreviewSize.Unlimited,
            true,
            cancellationToken
        ), pipeline.Name.Display.Value + " - Source");

        /// <summary>
        /// Table downloads get the same pipeline-based name as the whole-source download, not the
        /// table's name.
        /// </summary>
        private Task<ActionResult> GetTablePreview(
            Guid dataSourceId,
            string encodedTableId,
            CancellationToken cancellationToken
        ) => previewFileGenerator.GeneratePreviewFile(loaderSourcePreviewer.PreviewSpecificTable(
            SourcePreviewSize.Unlimited,
            CreateDataSourceProxy(dataSourceId),
            VirtualTableId.Parse(encodedTableId),
            cancellationToken
        ), pipeline.Name.Display.Value + " - Source");

        /// <summary>
        /// Single throws InvalidOperationException when no data source, or more than one, has the
        /// given id, so an unknown id fails the request instead of yielding null.
        /// </summary>
        private IDataSourceReference CreateDataSourceProxy(
            Guid dataSourceId
        ) => new DataSourceInstanceReference(model.DataSources.Single(ds => ds.Id.Value.Equals(dataSourceId)));
    }
}
