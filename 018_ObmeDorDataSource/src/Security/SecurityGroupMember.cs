/*
 * Pairs a security group member's user name with their email address.
 */
namespace ObmeDor.DataSource.Security;


/// <summary>
/// As a record, two members are equal when both values match.
/// </summary>
public sealed record SecurityGroupMember(string UserName, string EmailAddress)
{
  
}
