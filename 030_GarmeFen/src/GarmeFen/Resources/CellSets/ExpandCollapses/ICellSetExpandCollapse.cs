/*
 * Expands or collapses the cell set at one tuple; neither call returns a result, so the change is
 * held by the implementer.
 */
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public interface ICellSetExpandCollapse
    {
        void Expand(IPelvazoTuple tuple);

        void Collapse(IPelvazoTuple tuple);
    }
}
