/*
 * Undoable command that sets the map's AllowViewerZoom flag from its own property. The old flag is
 * kept in Execute and restored by Revert.
 */
using Pelvazo.Web.Core.Commands;
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class ChangeMapViewerZoomCommand : ICommand
	{
		private readonly MapAppearanceSettings _mapAppearance;
		/// <summary>
		/// This holds the value from the most recent Execute, and Revert assigns it back.
		/// </summary>
		private bool _previousAllowViewerZoom;

		public ChangeMapViewerZoomCommand(MapAppearanceSettings mapAppearance)
		{
			_mapAppearance = mapAppearance;
		}

		public bool AllowViewerZoom { get; set; }

		public void Execute()
		{
			_previousAllowViewerZoom = _mapAppearance.AllowViewerZoom;
			_mapAppearance.AllowViewerZoom = AllowViewerZoom;
		}

		public void Revert()
		{
			_mapAppearance.AllowViewerZoom = _previousAllowViewerZoom;
		}
	}
}
