/*
 * Serves resource lookups from a single ResourceManager that is built on the first GetObject call
 * and then reused. Its base name comes from the subclass's GetPath, given the default namespace
 * read from an attribute on the assembly that holds this class. Lookups ignore case, and a missing
 * manifest surfaces as an InvalidOperationException naming the key and base name.
 */
using System;
using System.Web.Compilation;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Pelvazo.Attributes;

namespace GarmeFen.Portal
{
	public abstract class BaseResourceProvider : IResourceProvider
	{
		protected const char Separator = '.';

		private ResourceManager _resourceManager;

		/// <summary>
		/// Maps the assembly's default namespace to the resource base name the ResourceManager
		/// loads from.
		/// </summary>
		protected abstract string GetPath(string assemblyNamespace);

		#region IResourceProvider Members
		public object GetObject(string resourceKey, CultureInfo culture)
		{
			if (_resourceManager == null)
			{
				var assembly = Assembly.GetExecutingAssembly();
				object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyDefaultNamespaceAttribute), false);
				if ((attributes == null) || (attributes.Length == 0))
				{
					throw new Exception("Web Assembly does not provide AssemblyDefaultNamespace attribute.");
				}
				var defaultNamespaceAttribute = (AssemblyDefaultNamespaceAttribute)attributes[0];
				// May need work to support localization.
				_resourceManager = new ResourceManager(GetPath(defaultNamespaceAttribute.DefaultNamespace), assembly) { IgnoreCase = true };
			}

			// The culture argument is not passed on, so the lookup uses the ResourceManager's
			// current UI culture.
			try
			{
				return _resourceManager.GetObject(resourceKey);
			}
			catch (MissingManifestResourceException e)
			{
				throw new InvalidOperationException("Missing Resource Key: " + resourceKey + " in file " + _resourceManager.BaseName + "\n" + e.Message);
			}
		}

		public IResourceReader ResourceReader => throw new InvalidOperationException();
		#endregion
	}
}
