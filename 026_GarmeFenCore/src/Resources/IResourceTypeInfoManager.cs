/*
 * Registry of resource types: lists them, maps a Type or a type name to ResourceTypeInfo and a
 * name back to a Type, and answers nesting questions. CanBeChildOf accepts Resource pairs,
 * ResourceProperties pairs, or a child against a parent-plus-ancestors sequence; CanBeDescendantOf
 * works on type names only.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourceTypeInfoManager
	{
		IEnumerable<Type> ResourceTypes { get; }
		ResourceTypeInfo GetTypeInfo(Type type);
		Type GetType(string resourceTypeName);
		bool CanBeChildOf(Resource childResource, Resource potentialParentResource);
		bool CanBeChildOf(ResourceProperties childResource, ResourceProperties potentialParentResource);
		bool CanBeChildOf(ResourceProperties childResource, IEnumerable<ResourceProperties> potentialParentAndAncestors);
		bool CanBeDescendantOf(string childTypeName, string potentialAscendantTypeName);
		ResourceTypeInfo GetTypeInfo(string resourceTypeName);
	}
}
