/*
 * Holds the chart settings of a cell set as an immutable record that is built with object
 * initializers. The constructor gives the title, translations, legend, labels, both axes, map and
 * data selection non-null empty or new values. Numeric sizes, colours, styles and flags keep their
 * type defaults until an initializer sets them.
 */
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Core.Resources.Serialization.Attributes;
using GarmeFen.Resources.Charts;

namespace GarmeFen.Resources.CellSets.SerializationModel    
{
    public record ChartAppearance 
    {
        [SerializeDefaultValue]
        public ChartType ChartType { get; init; }
        public string Title { get; init; }
        public Translations TitleTranslations { get; init; }
        public Legend Legend { get; init; }
        public int Width { get; init; }
        public int Height { get; init; }
        public int MinWidth { get; init; }
        public int MinHeight { get; init; }
        public ThemeColor SingleColor { get; init; }
        public ThemeColor IncreaseColor { get; init; }
        public ThemeColor DecreaseColor { get; init; }
        public ThemeColor TotalColor { get; init; }
        public bool Transparency { get; init; }
        public int MarkerSize { get; init; }
        public LineStyle LineStyle { get; init; }
        public MarkerType MarkerType { get; init; }
        public bool UseTableFormatting { get; init; }
        public ChartLabels Labels { get; init; }

        public SmallMultiples SmallMultiples { get; init; }
        /// <summary>
        /// Being nullable, null means no fixed count was given, which is kept apart from an
        /// explicit 0.
        /// </summary>
        public int? SmallMultiplesFixedCount { get; init; }

        public AxisGroup XAxis { get; init; }
        public AxisGroup YAxis { get; init; }

        public MapAppearance Map { get; init; }

        public DataSelection SelectedData { get; init; }

        /// <summary>
        /// These defaults run before any object initializer, so an initializer value replaces the
        /// matching default.
        /// </summary>
        public ChartAppearance()
        {
            Title = string.Empty;
            TitleTranslations = Translations.Empty;
            Legend = new Legend();
            Labels = new();
            // Each axis gets its own AxisGroup instance, so the two axes never share state.
            XAxis = new AxisGroup();
            YAxis = new AxisGroup();
            Map = new MapAppearance();
            SelectedData = new ();
        }
    }
}
