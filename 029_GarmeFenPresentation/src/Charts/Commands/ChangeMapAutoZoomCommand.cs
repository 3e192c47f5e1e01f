/*
 * Two undoable commands that work on a MapAppearanceSettings object passed in at construction. One
 * sets the auto-zoom flag together with the current map position, and the other sets only the
 * position. Each Execute saves the old values before it overwrites them, and Revert writes those
 * saved values back.
 */
using Pelvazo.Web.Core.Commands;
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class ChangeMapAutoZoomCommand : ICommand
	{
		private readonly MapAppearanceSettings _mapAppearance;
		private bool _previousIsAutoZoom;
		private MapPosition _previousPosition;

		public ChangeMapAutoZoomCommand(MapAppearanceSettings mapAppearance)
		{
			_mapAppearance = mapAppearance;
		}

		public bool IsAutoZoom { get; set; }

		public MapPosition MapPosition { get; set; }

		public void Execute()
		{
			_previousIsAutoZoom = _mapAppearance.IsAutoZoom;
			_mapAppearance.IsAutoZoom = IsAutoZoom;

            // The position is saved and replaced along with the flag, so a single Revert of this
            // command restores both values.
            _previousPosition = _mapAppearance.CurrentPosition;
			_mapAppearance.CurrentPosition = MapPosition;
		}

		public void Revert()
		{
			_mapAppearance.IsAutoZoom = _previousIsAutoZoom;
            _mapAppearance.CurrentPosition = _previousPosition;
		}
	}
	
	/// <summary>
	/// Follows the same save-then-overwrite pattern as the auto-zoom command, but it leaves
	/// IsAutoZoom unchanged.
	/// </summary>
	public class ChangeMapPositionCommand : ICommand
	{
		private readonly MapAppearanceSettings _mapAppearance;
		private MapPosition _previousPosition;

		public ChangeMapPositionCommand(MapAppearanceSettings mapAppearance)
		{
			_mapAppearance = mapAppearance;
		}

		public MapPosition MapPosition { get; set; }

		public void Execute()
		{
			_previousPosition = _mapAppearance.CurrentPosition;
			_mapAppearance.CurrentPosition = MapPosition;
		}

		public void Revert()
		{
            _mapAppearance.CurrentPosition = _previousPosition;
		}
	}
}
