/*
 * Registered with Autofac as one shared `IFormattedChartThemeFactory`, it returns a new
 * `FormattedChartTheme` on each `Create` call.
 */
using Pelvazo.Attributes;
using GarmeFen.Resources.Themes;
using Autofac.AttributeExtensions;

namespace GarmeFen.Presentation.Charts
{
	[SingleInstance(As = new[]{typeof(IFormattedChartThemeFactory)})]
	public class FormattedChartThemeFactory : IFormattedChartThemeFactory
	{
		public FormattedChartTheme Create(IThemeManager themeManager)
		{
			return new FormattedChartTheme(themeManager);
		}
	}
}
