/*
 * Gets a group by id, which may be null, all groups, groups matching a filter, or the groups and
 * subgroups of given principals.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Security;

public interface IGroupProvider
{
	Group? GetGroup(object groupId);

	IEnumerable<Group> GetAllGroupsAndSubgroups(IEnumerable<SecurityPrincipal> principals);

	IEnumerable<Group> GetAllGroups();

	IEnumerable<Group> FindGroups(string filter);
}
