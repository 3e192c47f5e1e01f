/*
 * Configures a union with another pipeline, given by reference, together with a list of column
 * mappings that starts empty. Each mapping is one of three subclasses: a column present on both
 * sides with an optional union data type, a host-side column only, or a union-side column with its
 * own name and type. Match calls the handler for whichever subclass it receives.
 */
namespace ObmeDor.SerializationModel;

public class SUnion
{
    public SPipelineReference? UnionPipelineResourceId { get; set; }

    public IList<SUnionMapping> Mappings { get; set; } = new List<SUnionMapping>();
}

/// <summary>
/// Empty abstract base; the data lives in the three subclasses below, and Match expects one of
/// them.
/// </summary>
public abstract class SUnionMapping
{
}

public class SBothSideUnionMapping : SUnionMapping
{
    public SColumnId? InColumnId { get; set; }

    public SColumnId? UnionColumnId { get; set; }

    public SDataType? UnionColumnDataType { get; set; }

    public SColumnUpdateOptions? Options { get; set; }
}

public class SHostSideOnlyUnionMapping : SUnionMapping
{
    public SColumnId? InColumnId { get; set; }

    public SColumnUpdateOptions? Options { get; set; }
}

public class SUnionSideOnlyUnionMapping : SUnionMapping
{
    public SColumnId? UnionColumnId { get; set; }

    public SDatabaseObjectName? Name { get; set; }

    public SDataType? DataType { get; set; }
}

public static class SUnionMappingExtensions
{
    public static T Match<T>(this SUnionMapping unionMapping, Func<SHostSideOnlyUnionMapping, T> hostSideOnly,
        Func<SBothSideUnionMapping, T> bothSide, Func<SUnionSideOnlyUnionMapping, T> unionSideOnly)
    {
        switch (unionMapping)
        {
            case SHostSideOnlyUnionMapping m:
                return hostSideOnly(m);
            case SBothSideUnionMapping m:
                return bothSide(m);
            case SUnionSideOnlyUnionMapping m:
                return unionSideOnly(m);
            // Null, which type patterns never match, and any other subclass both end here and
            // throw ArgumentOutOfRangeException.
            default:
                throw new ArgumentOutOfRangeException(nameof(unionMapping));
        }
    }
}
