/*
 * Materializes the initial table for a pipeline whose loader works from date settings. It builds a
 * stream transform for the pipeline's loader and hands it, with all other arguments unchanged, to
 * the shared full-load materializer, so the load runs along the same path as a full load from
 * source. It is registered as a single instance, and its only fields are the two injected
 * collaborators, so no state is kept between calls.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

[SingleInstance(As = new[] { typeof(IFromDateSettingsMaterializer) })]
public class FromDateSettingsMaterializer : IFromDateSettingsMaterializer
{
    private readonly IFromDateSettingsLoaderStreamTransformFactory factory;
    private readonly IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer;

    public FromDateSettingsMaterializer(IFromDateSettingsLoaderStreamTransformFactory fromDateSettingsLoaderStreamTransformFactory, IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer)
    {
        factory = fromDateSettingsLoaderStreamTransformFactory;
        this.fullLoadFromSourceMaterializer = fullLoadFromSourceMaterializer;
    }

    public void Materialize(
        IPipeline<IFromDateSettingsLoader> pipeline,
        MaterializeInfo materializeInfo,
        IWarehouseCommandExecutor executor,
        ITableId tableId,
        IStreamDataTable dataTable,
        WarehouseTimeStamp timestamp,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        // The transform depends only on the loader, so the factory is asked for it again on each
        // call rather than caching it.
        var initialTransform = factory.CreateStreamProcessTransformForLoader(pipeline.Loader);

        // Every argument except the pipeline is forwarded as given; the pipeline matters only
        // through the transform built above.
        fullLoadFromSourceMaterializer
            .Materialize(
                transform: initialTransform,
                materializeInfo: materializeInfo,
                executor: executor,
                tableId: tableId,
                dataTable: dataTable,
                timestamp: timestamp,
                logger: logger,
                cancellationToken: cancellationToken);
    }
}
