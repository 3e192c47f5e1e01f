/*
 * Recomputes storage usage statistics for the published model and saves them on its resource.
 * Inside a system user context it fetches the resource and returns early when there is none. It
 * then collects warehouse usage, maps per-pipeline and per-custom-table figures into info objects,
 * builds a new ModelWarehouseInfo and saves the resource through the repository.
 * UpdateWarehouseInfoSafe runs the same steps but swallows any exception, for callers that can
 * live without the stats.
 */
using System;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Processing
{
    /// <summary>
    /// Registered per dependency, so every resolve of the interface gets a new instance.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IPublishedModelWarehouseInfoUpdater) })]
    public class PublishedModelWarehouseInfoUpdater : IPublishedModelWarehouseInfoUpdater
    {
        private IPublishedModelResourceProvider m_publishedModelResourceProvider;
        private IProcessWarehouseInfoCollector m_processWarehouseInfoCollector;
        private IResourceRepository m_resourceRepository;

        public PublishedModelWarehouseInfoUpdater([NotNull] IPublishedModelResourceProvider publishedModelResourceProvider,
           [NotNull] IProcessWarehouseInfoCollector processWarehouseInfoCollector, [NotNull] IResourceRepository resourceRepository)
        {
            this.m_publishedModelResourceProvider = publishedModelResourceProvider;
            this.m_processWarehouseInfoCollector = processWarehouseInfoCollector;
            this.m_resourceRepository = resourceRepository;
        }

        // Any exception is dropped, including cancellation. Because SystemSave is the last step, a
        // failure before it leaves the stored resource unchanged.
        public void UpdateWarehouseInfoSafe(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                UpdateWarehouseInfo(logger, cancellationToken);
            }
            catch (Exception)
            {
                //nothing to do, the model will not get the stats
            }
        }
        public void UpdateWarehouseInfo(ILogger logger, CancellationToken cancellationToken)
        {
            // The system user context is disposed at the end of the using block, so the resource
            // read, the collection and the save all run under it.
            using (new SystemUserContext())
            {
                var publishedModelResource = this.m_publishedModelResourceProvider.GetPublishedModelResource();

                // Without a published model resource nothing is collected or saved.
                if (publishedModelResource == null)
                    return;

                var modelProcessWarehouseInfo = this.m_processWarehouseInfoCollector.Collect(logger, cancellationToken);
                // Select is deferred: neither lambda runs until the resulting sequence is
                // enumerated, not at this point.
                var pipelineWarehouseInfo = modelProcessWarehouseInfo.PipelinesSpaceUsed.Select(psu =>
                {
                    // Staging usage becomes the processing space and Processing usage becomes the
                    // processing temporary space.
                    WarehouseSpaceUsed processingSpaceUsed = psu.Value.Staging;
                    WarehouseSpaceUsed warehouseSpaceUsed = psu.Value.Warehouse;
                    WarehouseSpaceUsed previewSpaceUsed = psu.Value.Preview;
                    WarehouseSpaceUsed historySpaceUsed = psu.Value.History;
                    WarehouseSpaceUsed restSpaceUsed = psu.Value.Rest;
                    WarehouseSpaceUsed processingTemporarySpaceUsed = psu.Value.Processing;
                    Guid id = psu.Key.Id.Value;

                    var processingSpaceInfo = new WarehouseSpaceInfo(processingSpaceUsed.Reserved, processingSpaceUsed.Used);
                    var warehouseSpaceInfo = new WarehouseSpaceInfo(warehouseSpaceUsed.Reserved, warehouseSpaceUsed.Used);
                    var historySpaceInfo = new WarehouseSpaceInfo(historySpaceUsed.Reserved, historySpaceUsed.Used);
                    var restSpaceInfo = new WarehouseSpaceInfo(restSpaceUsed.Reserved, restSpaceUsed.Used);
                    var previewSpaceInfo = new WarehouseSpaceInfo(previewSpaceUsed.Reserved, previewSpaceUsed.Used);
                    var processingTemporarySpaceInfo = new WarehouseSpaceInfo(processingTemporarySpaceUsed.Reserved, processingTemporarySpaceUsed.Used);
                    // The constructor order differs from the local order: history and rest come
                    // before warehouse and preview, so keep these arguments aligned when editing.
                    return new PipelineWarehouseInfo(id, processingSpaceInfo, historySpaceInfo, restSpaceInfo, warehouseSpaceInfo, previewSpaceInfo, processingTemporarySpaceInfo);
                });

                var customObjectWarehouseInfo = modelProcessWarehouseInfo.CustomTablesSpaceUsed.Select(c =>
                {
                    return new CustomObjectWarehouseInfo(c.TableId, c.SpaceUsed.Reserved, c.SpaceUsed.Used);
                });

                // The requested limit is the only value carried over from the existing info; when
                // the resource has none yet, the ?. yields null for it. Staging and materialized
                // sizes contribute only their Used values. Shared REST, system and snapshot space
                // keep both reserved and used.
                publishedModelResource.WarehouseInfo = new ModelWarehouseInfo(modelProcessWarehouseInfo.StorageLimit.ToSizeInMegabytes(),
                    modelProcessWarehouseInfo.StagingTablesSize.Used, modelProcessWarehouseInfo.MaterializedWarehouseSize.Used,
                    publishedModelResource.WarehouseInfo?.RequestedLimitMb.SafeStruct(mb => new SizeInMegabytes(mb)), pipelineWarehouseInfo,
                    customObjectWarehouseInfo, new WarehouseSpaceInfo(modelProcessWarehouseInfo.SharedRestTablesSpaceUsed.Reserved, modelProcessWarehouseInfo.SharedRestTablesSpaceUsed.Used),
                    new WarehouseSpaceInfo(modelProcessWarehouseInfo.SystemSpaceUsed.Reserved, modelProcessWarehouseInfo.SystemSpaceUsed.Used),
                    new WarehouseSpaceInfo(modelProcessWarehouseInfo.SnapshotsSpaceUsed.Reserved, modelProcessWarehouseInfo.SnapshotsSpaceUsed.Used), modelProcessWarehouseInfo.UnusedSpace, modelProcessWarehouseInfo.CountByAllocatedSpace);

                // Until this save, the new WarehouseInfo exists only on the in-memory resource.
                this.m_resourceRepository.SystemSave(publishedModelResource);
            }
        }
    }
}
