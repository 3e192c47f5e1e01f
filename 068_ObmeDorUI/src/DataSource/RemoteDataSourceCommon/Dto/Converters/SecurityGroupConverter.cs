/*
 * Maps a received security group DTO onto the local SecurityGroup. The raw id is wrapped in a
 * SecurityGroupId, while the name and group type are copied unchanged.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;
using ObmeDor.DataSource.Security;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

[SingleInstance(As = new[] { typeof(ISecurityGroupConverter) })]
public class SecurityGroupConverter : ISecurityGroupConverter
{
    public SecurityGroup FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SecurityGroup securityGroup)
    {
        return new SecurityGroup
        {
            Id = new SecurityGroupId(securityGroup.Id),
            Name = securityGroup.Name,
            GroupType = securityGroup.GroupType,
        };
    }
}
