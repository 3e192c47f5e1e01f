/*
 * Extends the default builder for resource printing. The resource stylesheet provider fills the
 * base class's provider slot, and the resource content class is added to the body. The
 * ThemeManagerDependency bundle is always switched on, and a builder is appended that sends the
 * theme manager configuration to the client. The base Build reads these values through the
 * overridden virtual properties, so the additions reach the combined script and the image-class
 * scan.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing
{
	public class ResourcePrintModelBuilder : DefaultPrintModelBuilder
	{
		private readonly IResourceContentIdentifier _resourceContentIdentifier;
		private readonly IThemeManager _themeManager;

		/// <summary>
		/// The print resource stylesheet provider is passed to the base class as its general
		/// stylesheet provider.
		/// </summary>
		public ResourcePrintModelBuilder(ICommonStyleSheets commonStyleSheets, IResourceContentIdentifier resourceContentIdentifier, IPrintResourceStyleSheetProvider styleSheetProvider, IPrintEngineSettings printEngineSettings, ICachingStyleSheetCompiler cachingStyleSheetCompiler, ICssMinifier cssMinifier, IContentParsingImageClassesStyleSheetBuilder imageClassesStyleSheetBuilder, IPrintScriptBuilder scriptBuilder, IThemeManager themeManager)
			: base(commonStyleSheets, styleSheetProvider, printEngineSettings, cachingStyleSheetCompiler, cssMinifier, imageClassesStyleSheetBuilder, scriptBuilder)
		{
			_resourceContentIdentifier = resourceContentIdentifier;
			_themeManager = themeManager;
		}

		protected override IEnumerable<string> BodyCssClasses
		{
			// The resource content class follows the engine's document classes.
			get { return base.BodyCssClasses.Append(_resourceContentIdentifier.Class); }
		}

		protected override PrintScriptBundles Scripts
		{
			// The theme manager bundle is included even when no added document requests it.
			get { return base.Scripts | PrintScriptBundles.ThemeManagerDependency; }
		}

		protected override IEnumerable<IClientObjectBuilder> ClientObjectBuilders
		{
			// A new config builder is appended on each read; the base Build reads this property
			// once per model.
			get { return base.ClientObjectBuilders.Append(new ThemeManagerConfigClientObjectBuilder(_themeManager)); }
		}
	}

	[NoAutomaticRegistration]
	public class ThemeManagerConfigClientObjectBuilder : IClientObjectBuilder
	{
		private readonly IThemeManager _themeManager;

		public ThemeManagerConfigClientObjectBuilder(IThemeManager themeManager)
		{
			_themeManager = themeManager;
		}

		/// <summary>
		/// Fixed identifier under which this builder's output is registered by the script builder.
		/// </summary>
		public string Id { get { return "ThemeManagerConfig"; } }

		public Pelvazo.Caching.PelvazoCacheDependency CacheDependency { get { return Pelvazo.Caching.CacheDependencies.Manual; } }

		public Pelvazo.Caching.CacheExpireType CacheExpireType { get { return Pelvazo.Caching.CacheExpireType.AttributeCreationTime; } }

		public string CacheKey { get { return string.Empty; } }

		public bool OverridesExisting { get { return true; } }

		public object Build()
		{
			// The values are read when Build runs, so the client components reflect the theme
			// manager's state at that moment.
			return new {
				imageHandlerBaseUrl = Portal.Controllers.ImageGeneratorController.ImageGeneratorHandlerPath,
				components = _themeManager.ClientComponents(),
			};
		}
	}
}
