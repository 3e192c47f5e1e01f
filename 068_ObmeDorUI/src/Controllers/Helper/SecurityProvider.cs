/*
 * Gives a configured data source's security groups and group members in domain form by calling the
 * remote security client and converting the results. Each call first serializes the data source's
 * settings to a DTO, so the proxy gets the settings as they are at call time. The request is sent
 * with a fixed 60-minute proxy timeout. The returned task is continued with Select, mapping each
 * DTO in the list through the matching converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Security;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.Controllers.Helper;

public class SecurityProvider : ISecurityProvider
{
    private readonly IConfiguredDataSource _dataSource;
    private readonly IHasSecurityClient _dataSourceClient;
    private readonly ISecurityGroupMemberConverter _securityGroupMemberConverter;
    private readonly ISecurityGroupConverter _securityGroupConverter;
    private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;

    public SecurityProvider(
        IConfiguredDataSource dataSource, 
        IHasSecurityClient dataSourceClient, 
        ISecurityGroupMemberConverter securityGroupMemberConverter, 
        ISecurityGroupConverter securityGroupConverter,
        IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
    {
        _dataSource = dataSource;
        _dataSourceClient = dataSourceClient;
        _securityGroupMemberConverter = securityGroupMemberConverter;
        _securityGroupConverter = securityGroupConverter;
        _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
    }

    public Task<IEnumerable<SecurityGroupMember>> SecurityGroupMembers(SecurityGroupId groupId, string groupType, CancellationToken cancellationToken)
    {
        var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(_dataSource.Settings);
        // The inner Select is lazy LINQ, so converters run when the caller enumerates the result,
        // not when the task completes.
        return _dataSourceClient
            .SecurityGroupMembers(_dataSource, groupId, groupType, dataSourceSettingsDto, TimeSpan.FromMinutes(60), cancellationToken)
            .Select(securityGroupMembers => securityGroupMembers.Select(_securityGroupMemberConverter.FromSerializationModel));
    }

    public Task<IEnumerable<SecurityGroup>> SecurityGroups(CancellationToken cancellationToken)
    {
        var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(_dataSource.Settings);
        // Same settings and timeout handling as SecurityGroupMembers, with the group converter in
        // place of the member converter.
        return _dataSourceClient
            .SecurityGroups(_dataSource, dataSourceSettingsDto, TimeSpan.FromMinutes(60), cancellationToken)
            .Select(securityGroups => securityGroups.Select(_securityGroupConverter.FromSerializationModel));
    }
}
