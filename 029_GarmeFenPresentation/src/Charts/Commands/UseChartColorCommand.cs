/*
 * Undoable command that sets the chart's UseChartColor flag to Value. Execute saves the current
 * flag first, and Revert writes that saved value back.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class UseChartColorCommand : ICommand
	{
		private readonly ChartAppearanceSettings _appearanceSettings;

		private bool _previousValue;

		public UseChartColorCommand(ChartAppearanceSettings appearanceSettings)
		{
			_appearanceSettings = appearanceSettings;
		}

		public bool Value
		{
			get; 
			set; 
		}

		public void Execute()
		{
			// The old value is saved before it is overwritten, since Revert relies on it.
			_previousValue = _appearanceSettings.UseChartColor;
			_appearanceSettings.UseChartColor = Value;
		}

		public void Revert()
		{
			_appearanceSettings.UseChartColor = _previousValue;
		}
	}
}
