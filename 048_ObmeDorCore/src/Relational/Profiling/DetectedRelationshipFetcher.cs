/*
 * Fetches relationships detected from a pipeline's data that are not already defined on it. Only
 * pipelines whose loader reads a data source table are examined. All other loader kinds yield an
 * empty sequence. For a table loader, detection runs when the manual-detection switch is on or the
 * data source's profile settings ask for it. The detector is built with a candidate previewer and
 * default options, and runs on a single candidate. Its output then passes through the comparer,
 * which drops relationships the pipeline already has.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Serilog;

namespace ObmeDor.Core.Relational.Profiling
{
    internal class DetectedRelationshipFetcher : IDetectedRelationshipFetcher
    {
        private readonly DomainModel.IReadOnlyModel model;
        private readonly IRelationshipDetectorFactory relationshipDetectorFactory;
        private readonly DomainModel.Preview.IPreviewLoaderJobFactory previewLoaderJobFactory;
        private readonly IProcessingContextFactory processContextFactory;
        private readonly IDetectedRelationshipComparer detectedRelationshipComparer;
        private readonly DomainModel.IWarehouseOperationContext warehouseOperationContext;

        public DetectedRelationshipFetcher(DomainModel.IReadOnlyModel model, IRelationshipDetectorFactory relationshipDetectorFactory,
            DomainModel.Preview.IPreviewLoaderJobFactory previewLoaderJobFactory, IProcessingContextFactory processContextFactory,
            IDetectedRelationshipComparer detectedRelationshipComparer, DomainModel.IWarehouseOperationContext warehouseOperationContext)
        {
            this.model = model;
            this.relationshipDetectorFactory = relationshipDetectorFactory;
            this.previewLoaderJobFactory = previewLoaderJobFactory;
            this.processContextFactory = processContextFactory;
            this.detectedRelationshipComparer = detectedRelationshipComparer;
            this.warehouseOperationContext = warehouseOperationContext;
        }

        public async Task<IEnumerable<IDetectedRelationship>> GetRelationships(IPipeline pipeline, Serilog.ILogger logger, CancellationToken cancellationToken)
        {
            // One already-completed empty task is shared by every non-table loader branch.
            var empty = Task.FromResult(Enumerable.Empty<IDetectedRelationship>());
            // Match picks one lambda by loader kind, and its task is awaited here.
            return await pipeline.Match(dataSourceTableLoader => GetDataRelationshipsFromPipeline(dataSourceTableLoader, logger, cancellationToken),
                dataSourceQueryLoader => empty,
                dateSettingsLoader => empty,
                dataEntryLoader => empty,
                pipelineLoader => empty,
                warehouseQueryLoader => empty);
        }

        private async Task<IEnumerable<IDetectedRelationship>> GetDataRelationshipsFromPipeline(IPipeline<IFromDataSourceTableLoader> pipeline, Serilog.ILogger logger, CancellationToken cancellationToken)
        {
            // Either flag is enough: the global switch or the data source's own
            // DetectDataRelationships setting.
            if (ModellerCoreSwitch.ManualRelationshipDetection.Enabled || pipeline.Loader.DataSource.Resolve().ProfileSettings.DetectDataRelationships)
            {
                // A new previewer and detector are created on each call. The pipeline is wrapped
                // as the only candidate.
                var detectedRelationships = await relationshipDetectorFactory.CreateDataDetectedRelationshipDetector(model, warehouseOperationContext,
                    new RelationshipCandidatePreviewer(model, previewLoaderJobFactory, processContextFactory), new RelationshipDetectionOptions())
                    .DetectRelationships(new DataRelationshipDetectionCandidate(pipeline, true).ToEnumerable(), logger, cancellationToken).ConfigureAwait(false);
                // Drops detected relationships that already have an equivalent in the pipeline.
                return detectedRelationshipComparer.FilterExisting(pipeline, detectedRelationships);
            }

            // Detection is turned off for this data source, so nothing is returned.
            return Enumerable.Empty<IDetectedRelationship>();
        }
    }
}
