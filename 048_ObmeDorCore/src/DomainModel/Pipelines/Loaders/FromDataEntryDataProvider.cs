/*
 * Reads a data entry loader's entered data and runs it through a transform made for that loader,
 * stamped with the warehouse timestamp, returning the result as a stream data table.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance]
public class FromDataEntryDataProvider
{
	private readonly FromDataEntryLoaderDataReader dataReader;
	private readonly IFromDataEntryLoaderStreamTransformFactory streamTransformFactory;
	#region Constructors

	public FromDataEntryDataProvider(FromDataEntryLoaderDataReader dataReader, IFromDataEntryLoaderStreamTransformFactory streamTransformFactory)
	{
		this.dataReader = dataReader;
		this.streamTransformFactory = streamTransformFactory;
	}

	#endregion

	#region Public methods

	public IStreamDataTable ReadData(IFromDataEntryLoader loader, WarehouseTimeStamp timestamp)
	{
		var previewData = dataReader.ReadData(loader);

		// A new transform is created for this loader on each call, before the raw data is
		// processed.
		var transformed = streamTransformFactory.CreateStreamProcessTransformForLoader(loader).StreamProcess(previewData, timestamp);

		return transformed;
	}

	#endregion
}
