/*
 * Undoable command that sets the map's ThemeId to the MapTheme Guid. The previous id is saved in
 * Execute and restored in Revert.
 */
using Pelvazo.Web.Core.Commands;
using GarmeFen.Resources.Charts;
using System;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class ChangeMapThemeCommand : ICommand
	{
		private readonly MapAppearanceSettings _mapAppearance;
		/// <summary>
		/// This is set only in Execute, so Revert depends on Execute having run first.
		/// </summary>
		private Guid _previousMapTheme;

		public ChangeMapThemeCommand(MapAppearanceSettings mapAppearance)
		{
			_mapAppearance = mapAppearance;
		}

		public Guid MapTheme { get; set; }

		public void Execute()
		{
			_previousMapTheme = _mapAppearance.ThemeId;
			_mapAppearance.ThemeId = MapTheme;
		}

		public void Revert()
		{
			_mapAppearance.ThemeId = _previousMapTheme;
		}
	}
}
