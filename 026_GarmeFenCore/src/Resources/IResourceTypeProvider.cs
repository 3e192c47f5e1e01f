/*
 * Supplies types as one read-only Type to ResourceTypeInfo dictionary.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourceTypeProvider
	{
		IReadOnlyDictionary<Type, ResourceTypeInfo> ResourceTypes { get; }
	}
}
