/*
 * Pairs the chart nodes of a repeated hierarchy with the cell set tree whose levels below that
 * hierarchy were merged. Both are fixed at construction.
 */
using System.Collections.Generic;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.Charts
{
    public class RepeatNodeFormatterResult
    {
        public RepeatNodeFormatterResult(IEnumerable<IChartNode> repeatNodes, ICellSetTree mergedTree)
        {
            RepeatNodes = repeatNodes;
            MergedTree = mergedTree;
        }

        public IEnumerable<IChartNode> RepeatNodes { get; }

        public ICellSetTree MergedTree { get; }
    }
}
