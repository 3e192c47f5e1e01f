/*
 * Sets the exploded flag on the selected points and records each point's previous flag so that
 * Revert can restore it.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ExplodedSegmentsCommand : SelectionsCommand
    {
        private IDictionary<PointAppearance, bool> _previousCellIsExploded;

        public ExplodedSegmentsCommand(IChartViewState viewState) : base(viewState) { }

        public bool IsExploded { get; set; }

        public override void Execute()
        {
            // Exploding works on SelectedCellAppearances, while un-exploding touches only
            // SelectedCellExistingAppearances.
            var cells = IsExploded
                            ? SelectedCellAppearances 
                            : SelectedCellExistingAppearances;
            
            // A fresh dictionary on each Execute, so Revert undoes only the latest run.
            _previousCellIsExploded = new Dictionary<PointAppearance, bool>();

            cells.ForEach(cell =>
                          {
                              _previousCellIsExploded[cell] = cell.IsExploded;
                              cell.IsExploded = IsExploded;
                          });
        }

        public override void Revert()
        {
            _previousCellIsExploded.ForEach(node => node.Key.IsExploded = node.Value);
        }
    }
}
