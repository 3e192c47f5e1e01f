/*
 * Reads table lists and column details from a data source by wrapping each proxy call in a lambda
 * and passing it to the shared IDataSourceClient, together with the connection info and proxy
 * timeout. The settings DTO and table id are captured by the lambdas rather than passed to the
 * client itself.
 */
namespace ObmeDor.UI.DataSource;

using Autofac.AttributeExtensions;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Serilog;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using SourceTable = Pelvazo.DataSourceProcess.Api.Dto.SourceTable;
using SourceColumn = Pelvazo.DataSourceProcess.Api.Dto.SourceColumn;
using TableId = Pelvazo.DataSourceProcess.Api.Dto.TableId;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

/// <summary>
/// Client for calling SQL operational data source methods
/// </summary>
[InstancePerLifetimeScope(As = [typeof(IDataSourceTableSchemasClient)])]
public class DataSourceTableSchemasClient : IDataSourceTableSchemasClient
{
	/// <summary>
	/// This shared client performs every request; this class only chooses the proxy type and the
	/// call to make.
	/// </summary>
	private readonly IDataSourceClient _client;

	public DataSourceTableSchemasClient(
		IDataSourceClient client)
	{
		_client = client;
	}

	/// <summary>
	/// Uses the two-argument lambda overload, which receives only the proxy and a cancellation
	/// token.
	/// </summary>
	public Task<IReadOnlyList<SourceTable>> GetTables(
		IDataSourceProxyConnectionInfo dataSource,
		DataSourceSettingCollection dataSourceSettingsDto,
		TimeSpan proxyTimeout,
		CancellationToken cancellationToken)
		=> _client.Get<IReadOnlyList<SourceTable>, IDataSourceTableSchemasProxy>(
			dataSource,
			(proxy, ct) => proxy.GetTables(dataSourceSettingsDto, ct),
			proxyTimeout,
			cancellationToken);

	/// <summary>
	/// Unlike GetTables, this uses the overload whose lambda also receives ctId, which is forwarded
	/// to the proxy, and which takes the caller's logger; numberOfRows is passed through unchanged.
	/// </summary>
	public Task<IReadOnlyList<SourceColumn>> GetTableColumns(
		IDataSourceProxyConnectionInfo dataSource,
		TableId tableId,
		DataSourceSettingCollection dataSourceSettingsDto,
		int numberOfRows,
		TimeSpan proxyTimeout,
		ILogger logger,
		CancellationToken cancellationToken)
		=> _client.Get<IReadOnlyList<SourceColumn>, IDataSourceTableSchemasProxy>(
			dataSource,
			(proxy, ctId, ct) => proxy.GetTableColumns(tableId, dataSourceSettingsDto, numberOfRows, ctId, ct),
			proxyTimeout,
			logger,
			cancellationToken);
}
