/*
 * Turns client-side selections into data selections for drill operations.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.CellSets;

public interface IClientToDataSelectionsConverter
{
    IDataSelections Convert(ClientSelections clientSelections);
}
