/*
 * Adds cube content for particular data source packages. AppliesTo lists those packages. For a
 * pipeline that loads from a data source table, together with its configured data source, the
 * interface yields calculated columns and dimension relationships.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.Cube
{
    public interface ISmartDataSourceCubeModel
    {
        IEnumerable<DataSourcePackageId> AppliesTo { get; }
        IReadOnlyList<CalculatedColumn> CalculatedColumns(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource);
        IReadOnlyList<ISmartRelationship> DimensionRelationships(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource);
    }
}
