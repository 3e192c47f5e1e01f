/*
 * Finds API users, either all of them or by a name filter, and looks one up by user name or
 * identity.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace GarmeFen.Core.Security;

public interface IApiUserAccess
{
	IEnumerable<User> FindAllApiUsers();

	IEnumerable<User> FindAllApiUsersByName(string searchFilter);

	User GetPelvazoUser(string userName);

	User GetPelvazoUser(IIdentity userId);
}
