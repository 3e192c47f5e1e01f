/*
 * Finds groups and users matching a query string.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Email;

public interface IRecipientSearcher
{
    IEnumerable<Group> FindGroups(string query);
    IEnumerable<User> FindUsers(string query);
}
