/*
 * Holds a query result as a list of axes and a jagged row-by-column grid of cells, read through
 * the indexer as [row, col]. Clone deep-copies both the axes and the cells.
 */
namespace Pelvazo.CubeModel {
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents the MultidimensionalDataSet in ADOMD tabestructure.
    /// </summary>
    public class PelvazoCellSet : IPelvazoCellSet {
        public PelvazoCellSet() {
            Axes = new List<PelvazoAxis>();
        }

        /// <summary>
        /// Copies a rectangular array into jagged rows: dimension 0 gives the rows and dimension 1
        /// the columns, so a 2×3 array becomes 2 rows of 3 cells.
        /// </summary>
        internal PelvazoCellSet(List<PelvazoAxis> axes, PelvazoCell[,] cells) {
            Axes = axes;

            Cells = new PelvazoCell[cells.GetLength(0)][];
            for (int r = 0; r < cells.GetLength(0); r++) {
                Cells[r] = new PelvazoCell[cells.GetLength(1)];
                for (int c = 0; c < cells.GetLength(1); c++) {
                    Cells[r][c] = cells[r, c];
                }
            }
        }

        /// <summary>
        /// Adopts both arguments as they are, without copying; Clone passes it freshly built
        /// arrays.
        /// </summary>
        private PelvazoCellSet(List<PelvazoAxis> axes, PelvazoCell[][] cells) {
            Axes = axes;
            Cells = cells;
        }

        public List<PelvazoAxis> Axes { get; private set; }

        public int AxesReturned { get; set; }

        public PelvazoCell[][] Cells { get; private set; }

        public IPelvazoCellSet Clone() {
            // Relies on Cells being set, which only the internal constructor does; on an instance
            // from the parameterless constructor Cells is null here.
            PelvazoCell[][] cells = new PelvazoCell[Cells.Length][];

            for (int rowIndex = 0; rowIndex < Cells.Length; rowIndex++) {
                cells[rowIndex] = Cells[rowIndex].Select(c => c.Clone()).ToArray();
            }

            return new PelvazoCellSet(Axes.Select(a => a.Clone()).ToList(), cells) {
                                                                                   AxesReturned = AxesReturned
                                                                               };
        }

        public PelvazoCell this[int row, int col] => Cells[row][col];
    }
}
