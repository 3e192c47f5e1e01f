/*
 * Common stylesheet set built from only the feature-switch and theme-component builders, instead
 * of whatever builders the container would inject, with the same assembly filtering as its base.
 */
using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Collections;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	public class PrintCommonStyleSheets : CommonStyleSheets
	{
		public PrintCommonStyleSheets(IAllAssemblyStyleSheets assemblyStyleSheets, FeatureSwitchesStyleSheetBuilder featureSwitchesStyleSheetBuilder, IThemeComponentsStyleSheetBuilder themeComponentsStyleSheetBuilder, IStyleSheetSorter styleSheetSorter)
			: base(assemblyStyleSheets, new IStyleSheetBuilder[] { featureSwitchesStyleSheetBuilder, themeComponentsStyleSheetBuilder }, styleSheetSorter)
		{ }
	}
}
