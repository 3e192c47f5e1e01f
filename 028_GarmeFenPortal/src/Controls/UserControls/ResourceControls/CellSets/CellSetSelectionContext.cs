/*
 * Pairs a cell set resource with a set of data selections in one mutable object, which
 * GetContextItems hands to the context option provider.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public class CellSetSelectionContext
    {
        public CellSetSelectionContext(CellSetResource resourceInstance, IDataSelections selections)
        {
            ResourceInstance = resourceInstance;
            Selections = selections;
        }

        public CellSetResource ResourceInstance { get; set; }
        public IDataSelections Selections       { get; set; }
    }
}
