/*
 * Converts a point appearance into intersection formatting for a single data point. The theme
 * manager turns the appearance's colour and label colour into component values. The label options,
 * transparency, explode flag and marker type are copied across unchanged.
 */
#nullable disable
using Pelvazo.Attributes;

namespace GarmeFen.Presentation.Charts {
    using global::Autofac.AttributeExtensions;
    using GarmeFen.Resources.Charts;
    using GarmeFen.Resources.Themes;

    public class IntersectionFormattingFactory : IIntersectionFormattingFactory {
        private IThemeManager _themeManager;

        public IntersectionFormattingFactory(IThemeManager themeManager) {
            _themeManager = themeManager;
        }
        /// <summary>
        /// A colour is only passed to the theme manager when it is set, so a null colour stays null
        /// in the result.
        /// </summary>
        public IntersectionFormatting Create(PointAppearance point) {
            return new IntersectionFormatting() {
                Color = point.Color != null ? _themeManager.CreateComponent(point.Color) : null,
                LabelOptions = point.LabelOptions,
                LabelColor = point.LabelColor != null ? _themeManager.CreateComponent(point.LabelColor) : null,
                Transparent = point.Transparent,
                IsExploded = point.IsExploded,
                MarkerType = point.MarkerType
            };
        }
    }

    public class IntersectionFormatting
    {
        public ComponentValueInfo Color { get; set; }
        public LabelOptions? LabelOptions { get; set; }
        public ComponentValueInfo LabelColor { get; set; }
        public bool IsExploded { get; set; }
        public bool? Transparent { get; set; }
        public MarkerType? MarkerType { get; set; }
    }
}
