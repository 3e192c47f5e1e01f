using GarmeFen.Core.Resources.SerializationModels;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// A chart axis as stored: the members CellSetResourceConversion writes (WithAxisSettings) and
    /// reads back. The primary axis of a group is the <see cref="AxisGroup"/> itself, the others are
    /// <see cref="AdditionalAxis"/> entries.
    /// </summary>
    public record ChartAxis
    {
        public string Title { get; init; } = string.Empty;

        public Translations TitleTranslations { get; init; } = Translations.Empty;

        public bool DisplayLabels { get; init; }

        public bool DisplayTicks { get; init; }

        public NumberFormat Format { get; init; } = new();

        public bool OnOppositeSide { get; init; }

        public bool Reverse { get; init; }

        public bool Logarithmic { get; init; }

        public double? Minimum { get; init; }

        public double? Maximum { get; init; }

        public double? Interval { get; init; }
    }

    /// <summary>
    /// The X or Y axes of a chart: the primary axis' settings, the group's grid settings and the
    /// further axes.
    /// </summary>
    public record AxisGroup : ChartAxis
    {
        public bool MajorGrid { get; init; }

        public bool MinorGrid { get; init; }

        public bool Interlaced { get; init; }

        public AdditionalAxis[] AdditionalAxes { get; init; } = [];
    }

    /// <summary>
    /// A further axis of a group, named by its id (series refer to it through Styling's axis ids).
    /// </summary>
    public record AdditionalAxis : ChartAxis
    {
        public AxisId Id { get; init; }
    }
}
