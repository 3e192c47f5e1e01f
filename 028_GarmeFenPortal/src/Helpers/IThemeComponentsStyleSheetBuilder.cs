using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
	/// <summary>
	/// Builds the stylesheet of the theme components' Less variables (ThemeComponentsStyleSheetBuilder); the CSS,
	/// print and resource stylesheet providers take it to put those variables before their own stylesheets. The class
	/// is also registered as one of the IStyleSheetBuilders, so this is one of them (its Build()).
	/// </summary>
	public interface IThemeComponentsStyleSheetBuilder : IStyleSheetBuilder
	{
	}
}
