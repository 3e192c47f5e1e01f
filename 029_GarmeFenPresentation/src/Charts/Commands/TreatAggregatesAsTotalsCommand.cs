/*
 * Undoable command that sets the chart's TreatAggregatesAsTotals flag. Execute saves the current
 * flag before writing TreatAsTotals, and Revert writes the saved value back.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class TreatAggregatesAsTotalsCommand : ICommand
	{
		private readonly ChartAppearanceSettings _appearanceSettings;

		private bool _previousValue;

		public TreatAggregatesAsTotalsCommand(ChartAppearanceSettings appearanceSettings)
		{
			_appearanceSettings = appearanceSettings;
		}

		public bool TreatAsTotals
		{
			get; 
			set; 
		}

		public void Execute()
		{
			// The old flag is saved first, because Revert can only restore what the most recent
			// Execute captured.
			_previousValue = _appearanceSettings.TreatAggregatesAsTotals;
			_appearanceSettings.TreatAggregatesAsTotals = TreatAsTotals;
		}

		public void Revert()
		{
			_appearanceSettings.TreatAggregatesAsTotals = _previousValue;
		}
	}
}
