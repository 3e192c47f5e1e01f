/*
 * Converts a process API security group member DTO into the domain SecurityGroupMember.
 */
using ObmeDor.DataSource.Security;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISecurityGroupMemberConverter
{
    SecurityGroupMember FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SecurityGroupMember securityGroupMember);
}
