/*
 * Renames a resource on name conflict, optionally against a caller-supplied collection of conflict
 * keys.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface ISafeResourceRenamer
	{
		void RenameOnConflict(Resource resource);
		void RenameOnConflict(Resource resource, ICollection<string> nameConflictKeys);
	}
}
