/*
 * Gives one IResourcePath as the shared root for a set of resource ids.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface ISharedRootPathProvider
	{
		IResourcePath GetRootPath(IEnumerable<System.Guid> resourceIds);
	}
}
