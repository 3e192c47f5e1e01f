using System;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class ChartCellSelection
    {
        /// <summary>
        /// The casts throw if any tuple is not a PelvazoTuple. The two node tuples come from the cell's
        /// two node addresses.
        /// </summary>
        public static ChartCellSelection FromCellSelection(CellSelection selection)
        {
            // cast as zaptuples so chartselection will serialize correctly
            return new ChartCellSelection((PelvazoTuple)selection.Tuple, (PelvazoTuple)selection.Node1.Address.Tuple, (PelvazoTuple)selection.Node2.Address.Tuple);
        }

        public ChartCellSelection()
        {
        }

        public ChartCellSelection(PelvazoTuple cellTuple, PelvazoTuple nodeTuple1, PelvazoTuple nodeTuple2)
        {
            CellTuple = cellTuple;
            NodeTuple1 = nodeTuple1;
            NodeTuple2 = nodeTuple2;
        }

        public PelvazoTuple CellTuple { get; set; }
        public PelvazoTuple NodeTuple1 { get; set; }
        public PelvazoTuple NodeTuple2 { get; set; }
    }
}
