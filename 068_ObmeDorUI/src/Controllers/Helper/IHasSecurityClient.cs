/*
 * Queries a data source's security through a proxy: listing its security groups, and listing the
 * members of one group. Both calls take the proxy connection info, a settings collection, a proxy
 * timeout and a cancellation token, and return read-only lists. Aliases pin
 * DataSourceSettingCollection to the common DTO namespace and SecurityGroup and
 * SecurityGroupMember to the process DTO namespace.
 */
using System.Collections.Generic;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Security;
using ObmeDor.UI.Security;
using System.Threading.Tasks;
using System.Threading;
using System;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Dto;
using SecurityGroupMember = Pelvazo.DataSourceProcess.Api.Dto.SecurityGroupMember;
using SecurityGroup = Pelvazo.DataSourceProcess.Api.Dto.SecurityGroup;

namespace ObmeDor.UI.Controllers.Helper {
	public interface IHasSecurityClient {
		Task<IReadOnlyList<SecurityGroup>> SecurityGroups(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);

		/// <summary>
		/// A group is picked by its SecurityGroupId together with a free-form string group type.
		/// </summary>
		Task<IReadOnlyList<SecurityGroupMember>> SecurityGroupMembers(IDataSourceProxyConnectionInfo dataSource, SecurityGroupId groupId, string groupType, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
	}
}
