/*
 * Undoable command that sets the map's ShowTiles flag from its own ShowTiles property. Execute
 * saves the old value first, so Revert can put it back.
 */
using Pelvazo.Web.Core.Commands;
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class ChangeMapShowTilesCommand : ICommand
	{
		private readonly MapAppearanceSettings _mapAppearance;
		/// <summary>
		/// This holds the value from the most recent Execute, and Revert assigns it back.
		/// </summary>
		private bool _previousShowTiles;

		public ChangeMapShowTilesCommand(MapAppearanceSettings mapAppearance)
		{
			_mapAppearance = mapAppearance;
		}

		public bool ShowTiles { get; set; }

		public void Execute()
		{
			_previousShowTiles = _mapAppearance.ShowTiles;
			_mapAppearance.ShowTiles = ShowTiles;
		}

		public void Revert()
		{
			_mapAppearance.ShowTiles = _previousShowTiles;
		}
	}
}
