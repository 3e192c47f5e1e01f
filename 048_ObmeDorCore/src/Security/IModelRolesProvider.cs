/*
 * Returns the model roles as a read-only list.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IModelRolesProvider
	{
		IReadOnlyList<IModelRole> ModelRoles();
	}
}
