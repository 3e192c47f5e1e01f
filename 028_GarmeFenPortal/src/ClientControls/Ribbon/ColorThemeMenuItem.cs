namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using System.Linq;
    using GarmeFen.Core.Resources;
    using GarmeFen.Resources.Themes;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// One colour theme in the "apply colour" drop-down: it shows the theme's swatch colours, and
    /// it is checked when the resource's own theme holds exactly those colours (applying a colour
    /// theme copies its swatch components into the resource's local theme).
    /// </summary>
    [Serializable]
    public class ColorThemeMenuItem : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public ColorThemeMenuItem()
        {
        }

        public ColorThemeMenuItem(EventHandlerLocation handledOn, Theme theme, Resource resource)
            : base(handledOn)
        {
            Colors = ThemeManager.SwatchComponents.Select(c => theme[c] ?? string.Empty).ToArray();
            Checked = resource is IThemeable themeable
                && Colors.Any(c => c.Length > 0)
                && ThemeManager.SwatchComponents.Select(c => themeable.LocalTheme[c] ?? string.Empty).SequenceEqual(Colors);
        }

        /// <summary>The theme's swatch colours (white, black, accents 1-6), empty where unset.</summary>
        public string[] Colors { get; set; }
    }
}
