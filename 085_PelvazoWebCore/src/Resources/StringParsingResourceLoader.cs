/*
 * Loads resources from an identifier that is either a GUID or an encoded resource path. Each
 * method tries a GUID parse first and goes to the GUID loader on success. Otherwise it parses the
 * text with the path encoder and passes the result, along with the organization, to the path
 * loader.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using System;

namespace Pelvazo.Web.Core.Resources
{
	/// <summary>
	/// InstancePerDependency gives each consumer its own instance; no state is kept between calls
	/// apart from the injected services.
	/// </summary>
	[InstancePerDependency(As = new[] { typeof (IStringParsingResourceLoader) })]
	public class StringParsingResourceLoader : IStringParsingResourceLoader
	{
		private IResourcePathLoader _resourcePathLoader;
		private IResourcePathEncoder _pathEncoder;
		private IGuidResourceLoader _guidResourceLoader;

		public StringParsingResourceLoader(
			IResourcePathLoader resourcePathLoader,
			IResourcePathEncoder pathEncoder,
			IGuidResourceLoader guidResourceLoader
			)
		{
			_resourcePathLoader = resourcePathLoader;
			_pathEncoder = pathEncoder;
			_guidResourceLoader = guidResourceLoader;
		}

		public Guid? ResolvePath(string identifier, IOrganization organization)
		{
			Guid guid;
			// A parsable GUID is returned as-is, with no lookup to confirm that the resource
			// exists.
			if (Guid.TryParse(identifier, out guid))
				return guid;

			return _resourcePathLoader.ResolvePath(_pathEncoder.ParsePath(identifier), organization);
		}

		public Resource GetResourceForRead(string identifier, IOrganization organization)
		{
			Guid guid;
			// GUID lookups ignore the organization; only path lookups are scoped by it.
			if (Guid.TryParse(identifier, out guid))
				return _guidResourceLoader.GetResourceForRead(guid);

			return _resourcePathLoader.GetResourceForRead(_pathEncoder.ParsePath(identifier), organization);
		}

		public ResourceProperties GetResourceProperties(string identifier, IOrganization organization)
		{
			Guid guid;
			if (Guid.TryParse(identifier, out guid))
				return _guidResourceLoader.GetResourceProperties(guid);

			// Non-GUID text is always treated as a path, so malformed GUIDs end up being resolved
			// as path names.
			return _resourcePathLoader.GetResourceProperties(_pathEncoder.ParsePath(identifier), organization);
		}
	}
}
