using Pelvazo.Attributes;

namespace GarmeFen.Presentation.CellSets;

/// <summary>
/// A high-level description of a cell set query to be executed against a cube/model.  Use with
/// <see cref="ISimpleCellSetQueryBuilder"/> to build an <see cref="GarmeFen.Resources.CellSets.Analysis"/>
/// object.
/// </summary>
[UsedInTypeScript]
public record CellSetQuery(string ResourceName, CellSetConnection Connection,
                           QueryElement[] Columns, QueryElement[] Rows,
                           CellSetFilter[] Filters);
