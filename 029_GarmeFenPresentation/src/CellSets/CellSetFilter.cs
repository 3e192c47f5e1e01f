namespace GarmeFen.Presentation.CellSets;

/// <summary>
///     Defines a filter for a cellset.
/// </summary>
[UsedInTypeScript]
public record CellSetFilter(string[] Dimensionality, CellSetFilterType Type, QueryElement[] Sets);
