using System.Collections.Generic;

namespace ObmeDor.DataSource.Analytics;

/// <summary>
/// What a source suggests about one table's analytics: whether it suits a measure group or a
/// dimension (null when it does not say), and its attributes and measures.
/// </summary>
public class SourceAnalytics
{
    public SourceAnalytics(bool? isMeasureGroup, bool? isDimension, IReadOnlyList<SourceAttribute> attributes, IEnumerable<SourceMeasure> measures)
    {
        IsMeasureGroup = isMeasureGroup;
        IsDimension = isDimension;
        Attributes = attributes;
        Measures = measures;
    }

    public bool? IsMeasureGroup { get; }

    public bool? IsDimension { get; }

    public IReadOnlyList<SourceAttribute> Attributes { get; }

    public IEnumerable<SourceMeasure> Measures { get; }
}
