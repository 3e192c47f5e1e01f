/*
 * Builds a local SecurityGroupMember from the received DTO by passing user name and email address
 * positionally. Because of that, swapping the two arguments would still compile if they share a
 * type, so their order matters.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;
using ObmeDor.DataSource.Security;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

[SingleInstance(As = new[] { typeof(ISecurityGroupMemberConverter) })]
public class SecurityGroupMemberConverter : ISecurityGroupMemberConverter
{
    public SecurityGroupMember FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SecurityGroupMember securityGroupMember)
    {
        return new SecurityGroupMember(
            securityGroupMember.UserName, securityGroupMember.EmailAddress);
    }
}
