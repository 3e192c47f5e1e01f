/*
 * Lists the available cell set functions and creates a typed template instance for a query
 * function.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Presentation.CellSets;

public interface ISimpleCellSetFunctions
{
    IReadOnlyCollection<CellSetFunction> AvailableFunctions();
    TypedTemplateInstance CreateTemplateInstance(QueryFunction function);
}
