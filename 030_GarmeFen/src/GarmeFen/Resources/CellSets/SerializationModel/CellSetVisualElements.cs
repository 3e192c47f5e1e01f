/*
 * Immutable records describing how a cell set is shown and printed: which shapes map to resources,
 * chart legend and label options, and page print settings. Attributes on some properties tie them
 * to a sibling flag or to how defaults are serialized.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.Serialization.Attributes;

using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// Represents a mapping between a shape on a CellSet and a resource
    /// </summary>
    public record ShapeMapping
    {
        /// <summary>
        /// Marked required, so every object initializer must set it.
        /// </summary>
        public required ResourceReference ShapeResource { get; init; }

        public bool AutoMapped { get; init; }

        /// <summary>
        /// The location property of the shape that is mapped to the resource.  NOT used when
        /// <see cref="AutoMapped"/> is true.
        /// </summary>
        [NotPersistedWhen(nameof(AutoMapped))]
        public string LocationProperty { get; init; } = string.Empty;
    }

    public record Legend
    {
        public LegendPlacement Position { get; init; }

        public string Title { get; init; } = string.Empty;

        public Translations TitleTranslations { get; init; } = Translations.Empty;
    }

    public record ChartLabels
    {
        /// <summary>
        /// A SortedSet keeps the chosen labels ordered and drops duplicates. Record equality
        /// compares it by reference, not by contents.
        /// </summary>
        public SortedSet<LabelOptions> Show { get; init; } = [];

        public bool UseSeriesColor { get; init; }

        /// <summary>
        /// Tied by attribute to UseSeriesColor, the same way LocationProperty is tied to
        /// AutoMapped.
        /// </summary>
        [NotPersistedWhen(nameof(UseSeriesColor))]
        public ThemeColor Color { get; init; }

        public bool PieLabelsOnOutside { get; init; }

        public bool DonutTotal { get; init; }
    }

    public record PrintSettings
    {
        [SerializeDefaultValue]
        public PrintPageOrientation Orientation { get; init; }

        /// <summary>
        /// Unlike Orientation, which starts at its enum default, PageSize starts at A4.
        /// </summary>
        [SerializeDefaultValue]
        public PrintPageSize PageSize { get; init; } = PrintPageSize.A4;

        /// <summary>
        /// A new PrintMargins has all four sides at zero.
        /// </summary>
        public PrintMargins Margins { get; init; } = new();
    }

    public record PrintMargins
    {
        public int Top { get; init; }
        public int Right { get; init; }
        public int Bottom { get; init; }
        public int Left { get; init; }
    }

    /// <summary>
    /// Record equality includes the runtime type, so an instance never equals a plain PrintSettings
    /// with the same base values.
    /// </summary>
    public record CellSetPrintSettings : PrintSettings
    {
        /// <summary>
        /// Arrays also compare by reference in record equality.
        /// </summary>
        public int[] ColumnBreaks { get; init; } = [];

        public int[] RowBreaks { get; init; } = [];

        public bool PartialColumns { get; init; }

        public bool PartialRows { get; init; }

        public PageOrder PageOrder { get; init; }

        public PageAlignment HorizontalAlignment { get; init; }

        /// <summary>
        /// Starts at Top, while HorizontalAlignment starts at its enum default.
        /// </summary>
        public PageAlignment VerticalAlignment { get; init; } = PageAlignment.Top;

        public PageScale PageScale { get; init; }

        public int PagesWide { get; init; }

        public int PagesTall { get; init; }
    }
}
