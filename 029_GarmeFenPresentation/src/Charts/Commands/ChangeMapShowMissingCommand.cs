/*
 * Undoable command that sets the map's ShowMissing flag from its own ShowMissing property. Execute
 * saves the old value first, so Revert can put it back.
 */
using Pelvazo.Web.Core.Commands;
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class ChangeMapShowMissingCommand : ICommand
	{
		private readonly MapAppearanceSettings _mapAppearance;
		/// <summary>
		/// This holds the value from the most recent Execute, and Revert assigns it back.
		/// </summary>
		private bool _previousShowMissing;

		public ChangeMapShowMissingCommand(MapAppearanceSettings mapAppearance)
		{
			_mapAppearance = mapAppearance;
		}

		public bool ShowMissing { get; set; }

		public void Execute()
		{
			_previousShowMissing = _mapAppearance.ShowMissing;
			_mapAppearance.ShowMissing = ShowMissing;
		}

		public void Revert()
		{
			_mapAppearance.ShowMissing = _previousShowMissing;
		}
	}
}
