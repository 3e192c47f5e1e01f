/*
 * Builds a data supplier's preview table id from the pipeline's database and the supplier's data
 * source name, schema and table.
 */
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = [typeof(IDataSupplierPreviewTableIdProvider)])]
public class DataSupplierPreviewTableIdProvider : IDataSupplierPreviewTableIdProvider
{
	public DataSupplierPreviewTableIdProvider()
	{
	}

	#region Public methods

	public DataSupplierSourcePreviewTableId GetPreviewStagingTableId(IDataSupplier dataSupplier, IPipeline pipeline)
	{
		// Takes the same four parts as the staging table id but wraps them in the preview id type.
		return new DataSupplierSourcePreviewTableId(
			pipeline.DerivedPipelineName.Database,
			dataSupplier.DataSource.Name,
			dataSupplier.SourceTable.Schema,
			dataSupplier.SourceTable.Table);
	}

	#endregion
}
