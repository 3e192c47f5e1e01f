/*
 * Looks up a group principal by identity value within a PrincipalContext.
 */
using System.DirectoryServices.AccountManagement;

namespace GarmeFen.Core.Security;

public interface IGroupPrincipalService
{
	IGroupPrincipal FindByIdentity(PrincipalContext context, string identityValue);
}
