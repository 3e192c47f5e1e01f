/*
 * Keeps the last materialized schema of a history table as JSON in a warehouse table property,
 * converting between the domain model and the serialization model. Reads return null when the
 * property is absent, the JSON cannot be read, or no current schema is stored. Writes replace the
 * property with a new wrapper that holds only the given schema.
 */
using Newtonsoft.Json;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;

internal class PublishedHistoryTableSchemaRepository : IPublishedHistoryTableSchemaRepository
{
	private readonly IWarehouseCommandExecutor _executor;
	private readonly IHistoryTableSchemaConverter _historyTableSchemaConverter;

	/// <summary>
	/// Both the getter and the setter use this property name, so changing it orphans schemas that
	/// were stored under the old name.
	/// </summary>
	internal const string SchemaHistoryProperty = "SchemaHistory";

	public PublishedHistoryTableSchemaRepository(IWarehouseCommandExecutor executor,
		IHistoryTableSchemaConverter historyTableSchemaConverter)
	{
		_executor = executor;
		_historyTableSchemaConverter = historyTableSchemaConverter;
	}

	public HistoryTableSchema GetLastMaterializedSchema(ITableId historyTableId, CancellationToken cancellationToken)
	{
		var schemaHistoryJson = _executor.GetTableProperty(historyTableId, SchemaHistoryProperty, cancellationToken);
		if (schemaHistoryJson == null)
		{
			return null;
		}

		try
		{
			var schemaHistory = JsonConvert.DeserializeObject<SHistoryTableSchemaHistory>(schemaHistoryJson);

			return schemaHistory.CurrentSchema != null
				? _historyTableSchemaConverter.ToDomainModel(schemaHistory.CurrentSchema)
				: null;
		}
		catch (JsonReaderException)
		{
			// Only JsonReaderException is caught. Other exceptions from deserialization or
			// conversion still reach the caller.
			return null;
		}
	}

	public void SetLastMaterializedSchema(ITableId historyTableId, HistoryTableSchema historyTableSchema)
	{
		var json = JsonConvert.SerializeObject(new SHistoryTableSchemaHistory
		{
			CurrentSchema = _historyTableSchemaConverter.ToSerializationModel(historyTableSchema)
		});

		// Unlike the read, this call takes no cancellation token.
		_executor.SetTableProperty(historyTableId, SchemaHistoryProperty, json);
	}
}
