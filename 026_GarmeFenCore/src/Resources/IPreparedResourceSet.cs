/*
 * Read-only view of a resource set split into categories: all, main, supporting, licensed and
 * inaccessible resources, each its own sequence.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IPreparedResourceSet
	{
		IEnumerable<Resource> AllResources { get; }
		IEnumerable<Resource> Resources { get; }
		IEnumerable<Resource> SupportingResources { get; }
		IEnumerable<Resource> LicensedResources { get; }
		IEnumerable<Resource> InaccessibleResources { get; }
	}
}
