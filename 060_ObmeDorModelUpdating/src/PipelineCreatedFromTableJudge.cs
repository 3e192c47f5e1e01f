/*
 * Decides whether a pipeline was created from a given table of a given data source. Both public
 * overloads reduce the data source to its id. Only a data source table loader can match, and every
 * other loader kind returns false. A match needs the table to match the loader's primary source
 * table. The data source must also be either the loader's own source or, when additional data
 * sources are included, one of its additional sources.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.ModelUpdating;

[SingleInstance(As = [typeof(IPipelineCreatedFromTableJudge)])]
public class PipelineCreatedFromTableJudge : IPipelineCreatedFromTableJudge
{
    public bool IsCreatedFrom(IPipeline pipeline, VirtualTableId tableId, IDataSourceReference dataSource) =>
        IsCreatedFrom(pipeline, tableId, dataSource.Id);

    public bool IsCreatedFrom(IPipeline pipeline, VirtualTableId tableId, IConfiguredDataSource dataSource) =>
        IsCreatedFrom(pipeline, tableId, dataSource.Id);

    private static bool IsCreatedFrom(IPipeline pipeline, VirtualTableId tableId, ObmeDor.Core.DomainModel.DomainObjectId dataSourceId) =>
        pipeline.Loader.Match(
            dataSourceTableLoader =>
                TableIdMatches(tableId, dataSourceTableLoader.PrimarySourceTable) &&
                    (PrimaryDataSourceMatches(dataSourceTableLoader, dataSourceId) || AdditionalDataSourceMatches(dataSourceTableLoader, dataSourceId)),
            dataSourceQueryLoader => false,
            dateSettingsLoader => false, 
            dataEntryLoader => false, 
            pipelineLoader => false,
            warehouseQueryLoader => false);

    /// <summary>
    /// Example: a table id with an empty schema and table Orders matches a primary table named
    /// Orders in any schema. With schema dbo, the whole id must be equal, so Orders under a
    /// different schema fails.
    /// </summary>
    private static bool TableIdMatches(VirtualTableId tableId, VirtualTableId? primarySourceTable) =>
        tableId.Schema.IsNullOrEmpty()
            ? tableId.Table == primarySourceTable?.Table
            : tableId.Equals(primarySourceTable);

    private static bool PrimaryDataSourceMatches(IFromDataSourceLoader loader, ObmeDor.Core.DomainModel.DomainObjectId dataSourceId) =>
        loader.DataSource.Id.Equals(dataSourceId);

    /// <summary>
    /// The flag is checked first, so the loader's data source is resolved only when additional
    /// sources are included.
    /// </summary>
    private static bool AdditionalDataSourceMatches(IFromDataSourceTableLoader loader, ObmeDor.Core.DomainModel.DomainObjectId dataSourceId) =>
        loader.IncludeTablesFromAdditionalDataSources &&
            loader.DataSource.Resolve().AdditionalDataSources.Any(ds => ds.Id.Equals(dataSourceId));
}
