/*
 * Plugin sources name their own content assembly and a runtime path under bin/ResourcePlugins;
 * other content sources fall back to the assembly that defines their type.
 */
using System.Reflection;

namespace Pelvazo.Web.Core {
	public abstract class PluginContentSource : IContentSource {
		public abstract string BasePath { get; }
		public virtual Assembly ContentAssembly => GetType().Assembly;

		public string RuntimePath => $"bin/ResourcePlugins/{BasePath}";
	}

	public static class ContentSource {
		public static Assembly Assembly(this IContentSource contentSource) =>
			(contentSource as PluginContentSource)?.ContentAssembly ?? contentSource.GetType().Assembly;
	}
}
