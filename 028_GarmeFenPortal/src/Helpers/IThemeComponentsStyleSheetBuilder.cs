using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
	/// <summary>
	/// Builds the stylesheet of the theme components' Less variables (ThemeComponentsStyleSheetBuilder); the CSS,
	/// print and resource stylesheet providers take it to put those variables before their own stylesheets.
	/// </summary>
	public interface IThemeComponentsStyleSheetBuilder
	{
		IStyleSheet Build();
	}
}
