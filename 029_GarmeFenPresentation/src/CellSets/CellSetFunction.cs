/*
 * Immutable record naming a cell set function by id, caption and description.
 */
namespace GarmeFen.Presentation.CellSets;

public record CellSetFunction(string Id, string Caption, string Description);
