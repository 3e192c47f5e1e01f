/*
 * Wraps a raw color string in a ThemeColor so that a theme value can take its serialized form.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel {
    internal static class ColorConversion {
        #region Public Methods and Operators

        public static ThemeColor ToSerializedColor(this string color) {
            return new ThemeColor(color);
        }

        #endregion
    }
}
