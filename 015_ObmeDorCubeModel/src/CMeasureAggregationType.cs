namespace ObmeDor.CubeModel;

/// <summary>
/// How a column measure aggregates. The members carry the names of the modeller's
/// MeasureAggregationType, which is converted to this enum by name.
/// </summary>
public enum CMeasureAggregationType
{
    Sum,
    Min,
    Max,
    Average,
    DistinctCount,
    LastNonEmpty,
    LastChild
}
