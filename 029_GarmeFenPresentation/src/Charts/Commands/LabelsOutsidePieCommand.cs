/*
 * Undoable command that sets the chart's LabelsOutsidePie flag. Execute saves the current flag
 * before writing the new one, and Revert writes the saved value back.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class LabelsOutsidePieCommand : ICommand
	{
		private readonly ChartAppearanceSettings _chartAppearance;

		private bool _previousLabelsOutsidePie;

		public LabelsOutsidePieCommand(ChartAppearanceSettings chartAppearance)
		{
			_chartAppearance = chartAppearance;
		}

		public bool LabelsOutsidePie
		{
			get; 
			set; 
		}

		public void Execute()
		{
			// The flag is saved before the write; Revert depends on this order.
			_previousLabelsOutsidePie = _chartAppearance.LabelsOutsidePie;
			_chartAppearance.LabelsOutsidePie = LabelsOutsidePie;
		}

		public void Revert()
		{
			_chartAppearance.LabelsOutsidePie = _previousLabelsOutsidePie;
		}
	}
}
