namespace GarmeFen.Presentation.CellSets;

/// <summary>
///     A string or numeric function argument.
/// </summary>
[UsedInTypeScript]
public record QueryFunctionArg : QueryElement
{
    /// <summary>
    ///     Simple string <see cref="Member" /> argument.
    /// </summary>
    public string? String { get; init; }

    /// <summary>
    ///     Simple value numeric argument.
    /// </summary>
    public double? Number { get; init; }
}
