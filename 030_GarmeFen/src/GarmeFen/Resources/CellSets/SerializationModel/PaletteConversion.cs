/*
 * Builds a serialized Palette from a theme's six accent components. Each accent's value is cast to
 * a string and turned into a ThemeColor through ToSerializedColor.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel {
    using System.Linq;

    using GarmeFen.Resources.Themes;
    using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
    using Pelvazo.Collections;

    internal static class PaletteConversion {
        #region Public Methods and Operators

        /// <summary>
        /// Accents are read in order from Accent1 to Accent6. An accent whose string is null skips
        /// ToSerializedColor through ?. and leaves null in its slot. The six-slot array then passes
        /// through NotNull before ToArray, so Colors keeps the accents in their numbered order.
        /// </summary>
        public static Palette ToSerializedPalette(this Theme theme) => new Palette {
            Colors = new[] {
                                ((string)theme[ThemeComponents.BaseComponent.Accent1])?.ToSerializedColor(),
                                ((string)theme[ThemeComponents.BaseComponent.Accent2])?.ToSerializedColor(),
                                ((string)theme[ThemeComponents.BaseComponent.Accent3])?.ToSerializedColor(),
                                ((string)theme[ThemeComponents.BaseComponent.Accent4])?.ToSerializedColor(),
                                ((string)theme[ThemeComponents.BaseComponent.Accent5])?.ToSerializedColor(),
                                ((string)theme[ThemeComponents.BaseComponent.Accent6])?.ToSerializedColor(),
                            }.NotNull().ToArray()
        };

        #endregion
    }
}
