/*
 * Creates a new LanguageResourceManager for each call, from either a resource type or a base name
 * and assembly; instances are not shared.
 */
using Autofac.AttributeExtensions;
using System.Reflection;
using Pelvazo.Localization;

namespace GarmeFen.Portal
{
	[InstancePerDependency]
	public class ResourceManagerFactory : IResourceManagerFactory
	{
		public IResourceManager Create(System.Type resourceType)
		{
			return new LanguageResourceManager(resourceType);
		}

		public IResourceManager Create(string baseName, Assembly assembly)
		{
			return new LanguageResourceManager(baseName, assembly);
		}
	}
}
