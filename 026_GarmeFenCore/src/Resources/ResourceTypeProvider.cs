/*
 * Builds, once and on first use, a map from each Resource subclass to its type info object. It
 * scans every assembly the assembly provider supplies. For each subclass it reads the
 * ResourceTypeInfoAttribute and creates an instance of the type that attribute names. Types
 * without the attribute are left out, so the map holds only resource types that declare their
 * info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Registered through Autofac attributes as a single shared instance, so the scan result is
	/// shared by all consumers.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IResourceTypeProvider) })]
    public class ResourceTypeProvider : IResourceTypeProvider
    {
		public ResourceTypeProvider(IPelvazoAssemblyProvider pelvazoAssemblyProvider)
	    {
		    // Lazy defers the reflection scan until ResourceTypes is first read, and by default
		    // runs it only once even when called from several threads.
		    _typeInfo = new Lazy<IReadOnlyDictionary<Type, ResourceTypeInfo>>(() => GetResourceTypes(pelvazoAssemblyProvider.Assemblies));
	    }

	    public IReadOnlyDictionary<Type, ResourceTypeInfo> ResourceTypes
	    {
		    get { return _typeInfo.Value; }
	    }

	    private readonly Lazy<IReadOnlyDictionary<Type, ResourceTypeInfo>> _typeInfo;

	    private static IReadOnlyDictionary<Type, ResourceTypeInfo> GetResourceTypes(IEnumerable<Assembly> assemblies)
	    {
		    var infos = new Dictionary<Type, ResourceTypeInfo>();
		    foreach (Assembly assembly in assemblies)
		    {
			    foreach (Type resourceType in assembly.GetAllTypesSubClassing<Resource>())
			    {
				    ResourceTypeInfo info = RetrieveTypeInfo(resourceType);
				    // Subclasses without the attribute get null and are skipped; assigning by
				    // indexer means a type seen twice keeps the last info.
				    if (info != null)
					    infos[resourceType] = info;
			    }
		    }
		    return infos;
	    }

	    private static ResourceTypeInfo RetrieveTypeInfo(Type type)
	    {
		    // With inherit set to false, only attributes declared on the type itself count, and
		    // the first is used; Activator needs a public parameterless constructor on the named
		    // type.
		    return type.GetCustomAttributes(typeof(ResourceTypeInfoAttribute), false)
			    .Cast<ResourceTypeInfoAttribute>()
			    .Select(typeInfo => (ResourceTypeInfo)Activator.CreateInstance(typeInfo.TypeInfo))
			    .FirstOrDefault();
	    }
    }
}
