/*
 * Declares the loader stage of a pipeline preview, which carries a preview table id and a
 * PreviewResult, with warehouse and data source exceptions kept as separate properties.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewLoaderJob : IPipelineJob, IPreviewTableIdProvider
    {
        WarehouseException WarehouseException { get; }
        DataSourceException DataSourceException { get; }

        PreviewResult PreviewResult { get; }
    }
}
