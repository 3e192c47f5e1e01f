/*
 * Finds users, either all of them or by a name filter, and looks one up by user name or identity.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace GarmeFen.Core.Security;

public interface IDemoUserAccess
{
	IEnumerable<User> FindAllUsers();

	IEnumerable<User> FindPelvazoUsersByName(string searchFilter);

	User GetPelvazoUser(string userName);

	User GetPelvazoUser(IIdentity userId);
}
