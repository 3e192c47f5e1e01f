/*
 * Builds the theme values the browser side needs. A fixed list of theme component enums becomes a
 * dictionary keyed by each enum's string form and valued by the theme manager's lookup. That
 * dictionary is serialized as JSON into a ThemeManager.set_Components script call. AsColor parses
 * a component value written as an HTML color string.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Web.Core;
using GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal
{
    public static class PortalThemeManagerExtensions
    {
		/// <summary>
		/// Only these components reach the client script, and ToDictionary throws if two entries
		/// map to the same string key.
		/// </summary>
		static readonly List<System.Enum> ClientSideComponents = new List<System.Enum>
		{
            // 030's theme components have no Control.Backdrop/TextBox, Popup or Layout.Header.Banner
            // groups; the other entries point at 030's members of the same parts.
            BaseComponent.PageBackground,
			BaseComponent.Background,
            ThemeComponents.Portal.Ribbon.Background,
            ThemeComponents.Portal.Ribbon.TabBackground,

            ThemeComponents.CommonComponents.Base.BorderColor,
            ThemeComponents.CommonComponents.Base.BackgroundColor,
            ThemeComponents.CommonComponents.Base.ForegroundColor,

            ThemeComponents.Portal.Ribbon.Font
        };

        public static System.Drawing.Color AsColor(this GarmeFen.Resources.Themes.ComponentValueInfo component)
        {
            // Accepts forms that ColorTranslator.FromHtml understands, such as #RRGGBB or named
            // colors.
            return ColorTranslator.FromHtml(component.Value);
        }

        public static Dictionary<string, string> ClientComponents(this IThemeManager themeManager)
        {
            // Each enum is keyed by Helper.EnumKeyToStringKey and valued by the theme manager's
            // indexer for that component.
            return
                ClientSideComponents
                .ToDictionary(
                    ThemeComponents.Helper.EnumKeyToStringKey, 
                    c => themeManager[c]);
        }

		public static string GetRegisterClientSideComponentsScript(this IThemeManager themeManager)
		{
			return "ThemeManager.set_Components(" + themeManager.ClientComponents().LegacyToJson() + ");";
		}
    }

}
