/*
 * Fetches security groups and their members from a remote data source by forwarding each request
 * through IDataSourceClient.Get, typed to IHasSecurityProxy. Each method captures its arguments in
 * a lambda, and the client invokes that lambda with a proxy and a cancellation token. The caller's
 * timeout and cancellation token are passed along unchanged. Autofac gives one instance per
 * lifetime scope.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using SecurityGroupId = ObmeDor.DataSource.Security.SecurityGroupId;

namespace ObmeDor.UI.Controllers.Helper;

[InstancePerLifetimeScope(As = new [] { typeof(IHasSecurityClient) })]
public class HasSecurityClient : IHasSecurityClient
{
    private readonly IDataSourceClient _client;

    public HasSecurityClient(IDataSourceClient client)
    {
        _client = client;
    }

    public Task<IReadOnlyList<SecurityGroup>> SecurityGroups(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
    {
        return _client.Get<IReadOnlyList<SecurityGroup>, IHasSecurityProxy>(dataSource, (proxy, ct) => proxy.SecurityGroups(dataSourceSettingsDto, ct), proxyTimeout, cancellationToken);
    }

    public Task<IReadOnlyList<SecurityGroupMember>> SecurityGroupMembers(IDataSourceProxyConnectionInfo dataSource, SecurityGroupId groupId, string groupType, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
    {
        // The group id is cast explicitly to string because the proxy call takes the plain string
        // form.
        return _client.Get<IReadOnlyList<SecurityGroupMember>, IHasSecurityProxy>(dataSource, (proxy, ct) => proxy.SecurityGroupMembers((string)groupId, groupType, dataSourceSettingsDto, ct), proxyTimeout, cancellationToken);
    }
}
