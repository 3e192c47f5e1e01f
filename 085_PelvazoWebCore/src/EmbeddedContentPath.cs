/*
 * Maps an embedded resource to a ContentPath: the base path is the assembly's simple name, and the
 * relative path is the resource name with "Name." removed.
 */
using System.Reflection;
using Pelvazo.Web.Core.StyleSheets;

namespace Pelvazo.Web.Core {
	public static class EmbeddedContentPath {
		public static ContentPath Create(EmbeddedImage embeddedImage) =>
			Create(embeddedImage.Assembly, embeddedImage.ResourceName);

		public static ContentPath Create(Assembly assembly, string resourceName) {
			var basePath = assembly.GetName().Name;
			return new ContentPath(basePath, resourceName.Replace($"{basePath}.", ""));
		}
	}
}
