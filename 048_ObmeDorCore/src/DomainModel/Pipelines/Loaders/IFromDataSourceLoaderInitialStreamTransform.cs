/*
 * Turns source schema columns into a pipeline table schema, and streams source rows through the
 * same columns into a stream data table.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceLoaderInitialStreamTransform
{
    Results.IPipelineTableSchema StreamGenerateSchema(IReadOnlyList<SourceSchemaColumn> columns);
    IStreamDataTable StreamProcess(IReadOnlyList<SourceSchemaColumn> columns, IEnumerable<IDataRow> source);
}
