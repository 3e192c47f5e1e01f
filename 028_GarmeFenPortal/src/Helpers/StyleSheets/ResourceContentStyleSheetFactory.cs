/*
 * Builds a stylesheet from one embedded resource. The resource sheet is restricted to a class,
 * then combined with the given theme components and a freshly built feature-switch sheet. The
 * result is wrapped so its compilation goes through the caching compiler.
 */
using System.Reflection;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	public class ResourceContentStyleSheetFactory : IResourceContentStyleSheetFactory
	{
		private readonly IEmbeddedStyleSheetFactory embeddedStyleSheetFactory;
		private readonly ICachingStyleSheetCompiler cachingStyleSheetCompiler;
		private readonly FeatureSwitchesStyleSheetBuilder featureSwitchesStyleSheetBuilder;

		public ResourceContentStyleSheetFactory(IEmbeddedStyleSheetFactory embeddedStyleSheetFactory,
			ICachingStyleSheetCompiler cachingStyleSheetCompiler, FeatureSwitchesStyleSheetBuilder featureSwitchesStyleSheetBuilder)
		{
			this.embeddedStyleSheetFactory = embeddedStyleSheetFactory;
			this.cachingStyleSheetCompiler = cachingStyleSheetCompiler;
			this.featureSwitchesStyleSheetBuilder = featureSwitchesStyleSheetBuilder;
		}

		public IStyleSheet Create(Assembly assembly, string resourceName, string classRestriction, IStyleSheet themeComponents)
		{
			IStyleSheet styleSheet = new ClassRestrictedStyleSheet(classRestriction, embeddedStyleSheetFactory.Get(assembly, resourceName));
			// The composite lists theme components first, feature switches second and the
			// class-restricted resource sheet last.
			return new PrecompiledStyleSheet(cachingStyleSheetCompiler, new CompositeStyleSheet(themeComponents, featureSwitchesStyleSheetBuilder.Build(), styleSheet));
		}
	}
}
