/*
 * Reads companies and their company tables from a data source by handing lambdas over
 * IHasDataSourceCompaniesProxy to the shared IDataSourceClient, which receives the connection info
 * and proxy timeout. The settings DTO and table id travel inside the lambdas.
 */
namespace ObmeDor.UI.DataSource;

using Autofac.AttributeExtensions;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

/// <summary>
/// Client for calling SQL operational data source methods
/// </summary>
[InstancePerLifetimeScope(As = [typeof(IHasDataSourceCompaniesClient)])]
public class HasDataSourceCompaniesClient : IHasDataSourceCompaniesClient
{
	private readonly IDataSourceClient _client;

	public HasDataSourceCompaniesClient(
		IDataSourceClient client)
	{
		_client = client;
	}

	/// <summary>
	/// Returns the client's task directly without awaiting it, so exceptions and cancellation
	/// surface to the caller unchanged.
	/// </summary>
	public Task<IReadOnlyList<Company>> GetCompanies(
		IDataSourceProxyConnectionInfo dataSource,
		DataSourceSettingCollection dataSourceSettingsDto,
		TimeSpan proxyTimeout,
		CancellationToken cancellationToken)
		=> _client.Get<IReadOnlyList<Company>, IHasDataSourceCompaniesProxy>(
			dataSource,
			(proxy, ct) => proxy.GetCompanies(dataSourceSettingsDto, ct),
			proxyTimeout,
			cancellationToken);

	/// <summary>
	/// The table id comes after the settings DTO here, while the proxy call takes the settings
	/// first and then the table id.
	/// </summary>
	public Task<IReadOnlyList<CompanyTableId>> GetCompanyTables(
		IDataSourceProxyConnectionInfo dataSource,
		DataSourceSettingCollection dataSourceSettingsDto,
		TableId tableId,
		TimeSpan proxyTimeout,
		CancellationToken cancellationToken)
		=> _client.Get<IReadOnlyList<CompanyTableId>, IHasDataSourceCompaniesProxy>(
			dataSource,
			(proxy, ct) => proxy.GetCompanyTables(dataSourceSettingsDto, tableId, ct),
			proxyTimeout,
			cancellationToken);
}
