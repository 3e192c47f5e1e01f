/*
 * Serializable chart view of a grid selection, holding major node tuples, minor node tuples and
 * selected cells. FromDataSelections maps the grid's column and row tuples onto major and minor
 * according to the chart's major axis. The parameterless constructor and the setters exist for XML
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class ChartSelections
    {
        private List<PelvazoTuple> _minorNodes = new List<PelvazoTuple>();
        private List<PelvazoTuple> _majorNodes = new List<PelvazoTuple>();
        private List<ChartCellSelection> _cells = new List<ChartCellSelection>();

        /// <summary>
        /// Columns are major and rows minor unless majorAxis is YAxis, in which case they swap. For
        /// example, with YAxis the row tuples become MajorNodes. Each cell is converted through
        /// ChartCellSelection.FromCellSelection.
        /// </summary>
        public static ChartSelections FromDataSelections(IDataSelections dataSelections, AxisIndex majorAxis)
        {
            var majorTuples = dataSelections.ColumnTuples;
            IEnumerable<Pelvazo.Query.CubeModel.IPelvazoTuple> minorTuples = dataSelections.RowTuples;

            if (majorAxis == AxisIndex.YAxis)
            {
                majorTuples = dataSelections.RowTuples;
                minorTuples = dataSelections.ColumnTuples;
            }

            return new ChartSelections(majorTuples, minorTuples, dataSelections.Cells.Select(ChartCellSelection.FromCellSelection));
        }

        public ChartSelections()
        {
        }

        public ChartSelections(IEnumerable<Pelvazo.Query.CubeModel.IPelvazoTuple> majorNodes, IEnumerable<Pelvazo.Query.CubeModel.IPelvazoTuple> minorNodes, IEnumerable<ChartCellSelection> cells)
            : this()
        {
            // The tuples are copied into new lists. Cast throws if any tuple is not a PelvazoTuple.
            MajorNodes = majorNodes.Cast<PelvazoTuple>().ToList();
            MinorNodes = minorNodes.Cast<PelvazoTuple>().ToList();
            // The cell sequence is materialized once here, so later changes to the source sequence
            // do not affect Cells.
            Cells = cells.ToList();
        }

        public List<PelvazoTuple> MinorNodes
        {
            get => _minorNodes;
            [ForXmlSerializationOnly]
            set => _minorNodes = value;
        }

        public List<PelvazoTuple> MajorNodes
        {
            get => _majorNodes;
            [ForXmlSerializationOnly]
            set => _majorNodes = value;
        }

        public List<ChartCellSelection> Cells
        {
            get => _cells;
            [ForXmlSerializationOnly]
            set => _cells = value;
        }

        /// <summary>
        /// True when any one of the three lists is non-empty.
        /// </summary>
        public bool AnySelected => Cells.Any() || MinorNodes.Any() || MajorNodes.Any();

        /// <summary>
        /// Exchanges the two list references, not their contents. Cells are left unchanged.
        /// </summary>
        public void SwapNodes()
        {
            List<PelvazoTuple> majorNodes = MajorNodes;
            MajorNodes = MinorNodes;
            MinorNodes = majorNodes;
        }
    }
}
