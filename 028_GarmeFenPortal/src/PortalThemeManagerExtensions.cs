using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core;
using GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal
{
    public static class PortalThemeManagerExtensions
    {
		/// <summary>
		/// Only these theme components are sent to client script; others stay server-side.
		/// </summary>
		static readonly List<System.Enum> ClientSideComponents = new List<System.Enum>
		{
            CommonComponents.Control.Backdrop.Base,
            CommonComponents.Control.TextBox.Base,

            BaseComponent.Page,
			BaseComponent.Body,
            BaseComponent.Layout.Ribbon.Base,
            BaseComponent.Layout.Ribbon.Tabs.Tab,
            BaseComponent.Popup.Base,

            BaseComponent.Layout.Header.Banner.LogoUrl,
            BaseComponent.Layout.Header.Banner.LogoUrl.ControlParentPaddingCorrection,

            CommonComponents.Base,

            ThemeComponents.Portal.Ribbon
        };

        public static System.Drawing.Color AsColor(this GarmeFen.Resources.Themes.ComponentValueInfo component)
        {
            // Accepts HTML colour notation; an unparsable value throws.
            return ColorTranslator.FromHtml(component.Value);
        }

        public static Dictionary<string, string> ClientComponents(this IThemeManager themeManager)
        {
            // Keys are the string form of each enum value; two enums mapping to the same string
            // would make ToDictionary throw.
            return
                ClientSideComponents
                .ToDictionary(
                    ThemeComponents.Helper.EnumKeyToStringKey, 
                    c => themeManager[c]);
        }

		public static string GetRegisterClientSideComponentsScript(this IThemeManager themeManager)
		{
			// Emits a script statement that hands the component dictionary to the client
			// ThemeManager.
			return "ThemeManager.set_Components(" + themeManager.ClientComponents().LegacyToJson() + ");";
		}
    }

}
