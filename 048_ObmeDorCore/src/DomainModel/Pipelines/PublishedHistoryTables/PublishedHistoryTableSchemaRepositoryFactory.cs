/*
 * A factory registered as a single instance that builds a new schema repository for each warehouse
 * command executor it is given, while every repository shares the factory's one converter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization;
using ObmeDor.Core.Warehouse;

using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;

[SingleInstance(As = [typeof(IPublishedHistoryTableSchemaRepositoryFactory)])]
internal class PublishedHistoryTableSchemaRepositoryFactory : IPublishedHistoryTableSchemaRepositoryFactory
{
	private readonly IHistoryTableSchemaConverter _historyTableSchemaConverter;

	public PublishedHistoryTableSchemaRepositoryFactory(IHistoryTableSchemaConverter historyTableSchemaConverter)
	{
		_historyTableSchemaConverter = historyTableSchemaConverter;
	}

	/// <summary>
	/// A new repository is built on every call, so each executor gets its own repository and none
	/// is cached here.
	/// </summary>
	public IPublishedHistoryTableSchemaRepository Create(IWarehouseCommandExecutor commandExecutor)
	{
		return new PublishedHistoryTableSchemaRepository(commandExecutor, _historyTableSchemaConverter);
	}
}
