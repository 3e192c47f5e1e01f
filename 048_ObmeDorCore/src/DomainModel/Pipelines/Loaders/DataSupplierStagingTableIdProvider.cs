/*
 * Builds a data supplier's staging table id within a pipeline.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = [typeof(IDataSupplierStagingTableIdProvider)])]
internal class DataSupplierStagingTableIdProvider : IDataSupplierStagingTableIdProvider
{
	public DataSupplierStagingTableId GetStagingTableId(IDataSupplier dataSupplier, IPipeline pipeline)
	{
		// The id depends only on the pipeline's database and the supplier's data source name,
		// schema and table.
		return new DataSupplierStagingTableId(
			pipeline.DerivedPipelineName.Database,
			dataSupplier.DataSource.Name,
			dataSupplier.SourceTable.Schema,
			dataSupplier.SourceTable.Table);
	}
}
