/*
 * Edits a theme resource held in the state pocket and returns script that re-registers the page's
 * stylesheets. Setting a component looks up its key, stores or removes the value, and then
 * refreshes the styles.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.Text;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public class ThemeViewController : ResourceController<GarmeFen.Resources.Themes.Theme>
	{
		public ThemeViewController(string statePocketKey) : base(statePocketKey)
		{
		}

		internal string SetThemeComponent(string key, string value)
		{
			// An unknown key changes nothing, but the styles are still refreshed and the script is
			// returned.
			var component = GarmeFen.Resources.Themes.ThemeComponents.Helper.KeyDictionary.GetOrDefault(key);
			if (component != null)
			{
				// An empty value removes the component instead of storing an empty string.
				if (value.IsNotEmpty()) ResourceInstance[component] = value;
				else ResourceInstance.RemoveComponent(component);
			}
			return RefreshStyles();
		}

		internal string RefreshStyles()
		{
			var pageKey = PageKey.Current;
			// The global and the resource stylesheet groups are both marked changed for the
			// current page, and the returned script registers them in that order.
			PortalThemeManager.StylesheetGroupCssHasChanged(PortalThemeManager.GlobalStylesheetsLinkId, pageKey);
			PortalThemeManager.StylesheetGroupCssHasChanged(PortalThemeManager.ResourceStyleSheetsLinkId, pageKey);
			return PortalThemeManager.GetRegisterStylesheetScript(pageKey, PortalThemeManager.GlobalStylesheetsLinkId.ToEnumerable()) + PortalThemeManager.GetRegisterStylesheetScript(pageKey, PortalThemeManager.ResourceStyleSheetsLinkId.ToEnumerable());
		}

		public void SetApplicableResourceTypes(IEnumerable<string> applicableResourceTypes)
		{
			ResourceInstance.ApplicableResourceTypes.Init(applicableResourceTypes);
		}
	}
}
