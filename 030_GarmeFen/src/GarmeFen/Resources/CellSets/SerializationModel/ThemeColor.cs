/*
 * Typed wrapper around one color string, passed unchanged to the TypedString base constructor.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel {
    using Pelvazo.Primitives;

    public class ThemeColor : TypedString {
        /// <inheritdoc />
        public ThemeColor(string value) : base(value) {
        }
    }
}
