/*
 * Finds guest users, either all of them or by a name filter, and gets a guest by user name or
 * identity.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace GarmeFen.Core.Security;

public interface IGuestDirectoryAccess
{
	IEnumerable<User> FindGuestUser();

	IEnumerable<User> FindGuestUserByName(string searchFilter);

	User GetGuestUser(string userName);

	User GetGuestUser(IIdentity userId);
}
