namespace GarmeFen.Presentation.CellSets;

/// <summary>
///     Defines a query function (e.g. some OLAP function) as represented in the cellset cube hierarchy.
/// </summary>
[UsedInTypeScript]
public record QueryFunction
{
    /// <summary>
    ///     Function ID.
    /// </summary>
    public required string Id { get; init; }

    /// <summary>
    ///     Function GUID in the server database.
    /// </summary>
    public Guid Guid { get; init; }

    /// <summary>
    ///     Function arguments, keyed by variant.
    /// </summary>
    public Dictionary<string, QueryFunctionArg[]> Args { get; init; } = [];
}
