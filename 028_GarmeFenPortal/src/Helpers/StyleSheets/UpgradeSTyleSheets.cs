using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Pelvazo.Attributes;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	/// <summary>
	/// A fixed, hand-ordered list for the upgrade page that bypasses the sorter.
	/// </summary>
	public class UpgradeStyleSheets : IEnumerable<IStyleSheet>
	{
		private readonly IEmbeddedStyleSheetFactory embeddedStyleSheetFactory;
		private readonly IThemeManager _themeManager;

		public UpgradeStyleSheets(IEmbeddedStyleSheetFactory styleSheetFactory)
		{
			embeddedStyleSheetFactory = styleSheetFactory;
			// Always uses the base theme, so the upgrade page ignores any configured theme.
			_themeManager = new ThemeManager(BaseThemeBuilder.BuildBaseTheme());
		}

		[MustDisposeResource]
		public IEnumerator<IStyleSheet> GetEnumerator()
		{
			return StyleSheets().GetEnumerator();
		}

		[MustDisposeResource]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Don't use an automatic ordering here - because of our dependency on LESS, styles can be dependent on variables that we use, etc. etc.
		/// This sheet will only ever be used by our upgrade page to load up the markup. It's not worth the effort and potential risk of breakage to allow ordering for this.
		/// </summary>
		private IEnumerable<IStyleSheet> StyleSheets()
		{
			// The theme components sheet comes first so the sheets after it can use its variables.
			ThemeComponentsStyleSheetBuilder themeComponentsStyleSheetBuilder = new ThemeComponentsStyleSheetBuilder(_themeManager);
			yield return themeComponentsStyleSheetBuilder.Build();

			// Core sheets come before portal sheets because the portal sheets may depend on them;
			// the order here is the compile order.
			yield return embeddedStyleSheetFactory.Get(WebCoreAssembly, "Pelvazo.Web.Core.Styles.globals.less");
			yield return embeddedStyleSheetFactory.Get(WebCoreAssembly, "Pelvazo.Web.Core.Styles.IconSizes.less");
			yield return embeddedStyleSheetFactory.Get(WebCoreAssembly, "Pelvazo.Web.Core.Styles.ui.less");
			yield return embeddedStyleSheetFactory.Get(WebCoreAssembly, "Pelvazo.Web.Core.Styles.ui-form.less");
			yield return embeddedStyleSheetFactory.Get(WebCoreAssembly, "Pelvazo.Web.Core.Styles.layers.less");
			yield return embeddedStyleSheetFactory.Get(WebCoreAssembly, "Pelvazo.Web.Core.Styles.flexbox.less");
			yield return embeddedStyleSheetFactory.Get(WebCoreAssembly, "Pelvazo.Web.Core.Styles.content.less");

			yield return embeddedStyleSheetFactory.Get(PortalAssembly, "GarmeFen.Portal.Styles.Common.less");
			yield return embeddedStyleSheetFactory.Get(PortalAssembly, "GarmeFen.Portal.Styles.Desktop.ProgressOverlay.less");
			yield return embeddedStyleSheetFactory.Get(PortalAssembly, "GarmeFen.Portal.Styles.External.Upgrade.less");

			// The admin sheet goes last so its rules can override the ones before it.
			yield return embeddedStyleSheetFactory.Get(PortalAssembly, "GarmeFen.Portal.Styles.Admin.Admin.less");
		}

		/// <summary>
		/// Core resource names are resolved from the assembly that defines IStyleSheet.
		/// </summary>
		private static Assembly WebCoreAssembly
		{
			get
			{
				return typeof(IStyleSheet).Assembly;
			}
		}

		private static Assembly PortalAssembly
		{
			get
			{
				return typeof(UpgradeStyleSheets).Assembly;
			}
		}
	}
}
