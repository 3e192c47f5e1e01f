/*
 * Reads source-side delete rows for a table, starting from a warehouse timestamp, and returns them
 * as a stream after the loader's initial transform. The delete schema's column list is used both
 * to build the column request for the pipeline's loader and to drive the transform, so both steps
 * see the same columns.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = new[] { typeof(IFromDataSourceDeletesProvider) })]
public class FromDataSourceDeletesProvider : IFromDataSourceDeletesProvider
{
    private IFromDataSourceLoaderInitialStreamTransform initialStreamTransform;
    private ISourceDataTypeConverter sourceDataTypeConverter;

    public FromDataSourceDeletesProvider(IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
        ISourceDataTypeConverter sourceDataTypeConverter)
    {
        this.initialStreamTransform = initialStreamTransform;
        this.sourceDataTypeConverter = sourceDataTypeConverter;
    }

    public IStreamDataTable ReadSourceDeletes(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition, ISourceSchema sourceDeletesSchema,
        WarehouseTimeStamp start, ILogger logger, CancellationToken cancellationToken)
    {
        // Keeping this one column list for both the request and StreamProcess keeps the columns
        // read and the columns transformed the same.
        var fullSchema = sourceDeletesSchema.Columns;
        var data = materializationDefinition.GetDeletes(start,
            fullSchema.ToRequestColumns(pipeline.Loader, this.sourceDataTypeConverter), logger, cancellationToken);

        return this.initialStreamTransform.StreamProcess(fullSchema, data);
    }
}
