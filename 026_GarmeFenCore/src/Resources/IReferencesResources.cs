/*
 * Contract for objects that enumerate the IResourceReference entries they hold.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IReferencesResources
	{
		IEnumerable<IResourceReference> GetResourceReferences();
	}
}
