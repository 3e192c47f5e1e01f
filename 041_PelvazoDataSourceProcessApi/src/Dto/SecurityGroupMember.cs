/*
 * A security group member, by user name and email address.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class SecurityGroupMember
    {
        public string UserName { get; set; }
        public string EmailAddress { get; set; }
    }
}
