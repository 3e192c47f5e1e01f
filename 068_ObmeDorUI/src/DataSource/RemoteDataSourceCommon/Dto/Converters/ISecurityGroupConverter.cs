/*
 * Converts a process API security group DTO into the domain SecurityGroup; the alias keeps the
 * unqualified name pointing at the domain type.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Security;
using SecurityGroup = ObmeDor.DataSource.Security.SecurityGroup;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISecurityGroupConverter
{
    SecurityGroup FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SecurityGroup securityGroup);
}
