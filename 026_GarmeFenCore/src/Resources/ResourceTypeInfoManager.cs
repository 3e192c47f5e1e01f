using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources;

/// <summary>
/// The resource types the container's assemblies declare (each Resource class names its ResourceTypeInfo by
/// [ResourceTypeInfo], found by IResourceTypeProvider), looked up by type or by type name (the class's Name, as
/// ResourceTypeManager.GetResourceTypeName writes it). An unknown or null type resolves to NullResourceTypeInfo.
/// Instance is what the static resource type lookups use; the portal sets it from the container at start.
/// </summary>
[SingleInstance(As = new[] { typeof(IResourceTypeInfoManager) })]
public class ResourceTypeInfoManager : IResourceTypeInfoManager
{
	public static IResourceTypeInfoManager Instance { get; set; }

	private static readonly ResourceTypeInfo UnknownTypeInfo = new NullResourceTypeInfo();

	private readonly IResourceTypeProvider _resourceTypeProvider;
	private readonly Lazy<IReadOnlyDictionary<string, Type>> _typesByName;

	public ResourceTypeInfoManager(IResourceTypeProvider resourceTypeProvider)
	{
		_resourceTypeProvider = resourceTypeProvider;
		// Two types of the same name give the same type name; the first one found keeps it.
		_typesByName = new Lazy<IReadOnlyDictionary<string, Type>>(() => resourceTypeProvider.ResourceTypes.Keys
			.GroupBy(ResourceTypeManager.GetResourceTypeName)
			.ToDictionary(g => g.Key, g => g.First()));
	}

	public IEnumerable<Type> ResourceTypes => _resourceTypeProvider.ResourceTypes.Keys;

	public ResourceTypeInfo GetTypeInfo(Type type)
	{
		return type != null && _resourceTypeProvider.ResourceTypes.TryGetValue(type, out var info) ? info : UnknownTypeInfo;
	}

	public ResourceTypeInfo GetTypeInfo(string resourceTypeName) => GetTypeInfo(GetType(resourceTypeName));

	public Type GetType(string resourceTypeName)
	{
		return resourceTypeName != null && _typesByName.Value.TryGetValue(resourceTypeName, out var type) ? type : null;
	}

	public bool CanBeChildOf(Resource childResource, Resource potentialParentResource)
	{
		return potentialParentResource == null
			? GetTypeInfo(childResource.GetType()).CanBeTopLevelResource
			: CanBeChildOf(childResource.GetType(), potentialParentResource.GetType());
	}

	public bool CanBeChildOf(ResourceProperties childResource, ResourceProperties potentialParentResource)
	{
		return potentialParentResource == null
			? GetTypeInfo(childResource.ResourceType).CanBeTopLevelResource
			: CanBeChildOf(GetType(childResource.ResourceType), GetType(potentialParentResource.ResourceType));
	}

	/// <summary>
	/// The type infos' rules are about the parent only, so the nearest (first) of the chain is the one checked.
	/// </summary>
	public bool CanBeChildOf(ResourceProperties childResource, IEnumerable<ResourceProperties> potentialParentAndAncestors)
	{
		return CanBeChildOf(childResource, potentialParentAndAncestors.FirstOrDefault());
	}

	/// <summary>
	/// True when the child type may sit directly under the ascendant type, or under a container type that may
	/// itself be a descendant of it (e.g. a report under a model's folder).
	/// </summary>
	public bool CanBeDescendantOf(string childTypeName, string potentialAscendantTypeName)
	{
		Type childType = GetType(childTypeName);
		Type ascendantType = GetType(potentialAscendantTypeName);
		if (childType == null || ascendantType == null)
			return false;

		var visited = new HashSet<Type> { ascendantType };
		var containers = new Queue<Type>(visited);
		while (containers.Count > 0)
		{
			Type container = containers.Dequeue();
			if (CanBeChildOf(childType, container))
				return true;

			foreach (Type next in ResourceTypes.Where(t => !visited.Contains(t) && CanHoldChildren(t) && CanBeChildOf(t, container)))
			{
				visited.Add(next);
				containers.Enqueue(next);
			}
		}

		return false;
	}

	private bool CanHoldChildren(Type type)
	{
		ResourceTypeInfo info = GetTypeInfo(type);
		return info.IsContainer || info.IsPassthrough;
	}

	/// <summary>
	/// The child's type info must accept the parent type and the parent's must accept the child (an unknown parent
	/// type, NullResourceTypeInfo, accepts none). Without a parent the child must be allowed at the top level (public overloads).
	/// </summary>
	private bool CanBeChildOf(Type childType, Type parentType)
	{
		return GetTypeInfo(childType).CanBeChildOf(parentType) && GetTypeInfo(parentType).CanBeParentOf(childType);
	}
}
