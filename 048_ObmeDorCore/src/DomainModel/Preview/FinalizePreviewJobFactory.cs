/*
 * Picks the finalize step for one pipeline's preview, based on whether its stored preview is
 * stale.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Preview;

/// <summary>
/// Registered as a single shared instance under IFinalizePreviewJobFactory; its collaborators are
/// therefore shared across every preview.
/// </summary>
[SingleInstance(As = new[] { typeof(IFinalizePreviewJobFactory) })]
internal class FinalizePreviewJobFactory : IFinalizePreviewJobFactory
{
    private readonly INewTimestampsQueryBuilder _newTimestampsQueryBuilder;
    private readonly IWarehouseSchemaBuilder _warehouseSchemaBuilder;
    private readonly IPreviewSettingsProvider _previewSettingsProvider;
    private readonly IPreviewTableIdGenerator _tableIdGenerator;

    public FinalizePreviewJobFactory(INewTimestampsQueryBuilder newTimestampsQueryBuilder,
        IPreviewSettingsProvider previewSettingsProvider, IWarehouseSchemaBuilder warehouseSchemaBuilder,
        IPreviewTableIdGenerator previewTableIdGenerator)
    {
        _newTimestampsQueryBuilder = newTimestampsQueryBuilder;
        _previewSettingsProvider = previewSettingsProvider;
        _warehouseSchemaBuilder = warehouseSchemaBuilder;
        _tableIdGenerator = previewTableIdGenerator;
    }

    public IFinalizePreviewJob CreateFinalizePreviewJob(IPipeline pipeline,
        IWarehouseOperationContext warehouseOperationContext, IPreviewContext previewContext,
        IWarehousePreviewStateLookup warehousePreviewStateLookup, IHasPreviewTimeStamp timestamp,
        IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider, bool useProcessedDataIfAvailable,
        CancellationToken cancellationToken)
    {
        // Stale previews get FinalizeChangedPreviewJob, which also takes the timestamp, the
        // new-timestamps query builder and the schema builder. Current previews get
        // FinalizeUnchangedPreviewJob, which needs none of those.
        if (warehousePreviewStateLookup.IsPreviewStale(pipeline, cancellationToken))
        {
            return new FinalizeChangedPreviewJob(pipeline, previewContext, warehouseOperationContext,
                _previewSettingsProvider, timestamp, _newTimestampsQueryBuilder, _tableIdGenerator,
                _warehouseSchemaBuilder, useProcessedDataIfAvailable);
        }

        return new FinalizeUnchangedPreviewJob(pipeline, previewContext, warehouseOperationContext,
            _previewSettingsProvider, _tableIdGenerator, useProcessedDataIfAvailable);
    }
}
