using System;
using GarmeFen.Core.Settings;

namespace GarmeFen.Resources.Charts
{
	/// <summary>
    /// Provides persistence and state for a <see cref="ChartResource"/> of type
	/// <see cref="ChartType.Map"/>.
	/// </summary>
	[Serializable]
	public class MapAppearanceSettings {
		/// <summary>
		/// Gets or sets a value indicating whether to show the map tiles - the map background.
		/// </summary>
		public bool ShowTiles { get; set; } = true;

		/// <summary>
		/// Gets or sets a value indicating whether to show missing pushpins.
		/// </summary>
		public bool ShowMissing { get; set; }

		/// <summary>
		/// If <see langword="true"/>, the map will adjust the current zoom so all pins stay visible.
		/// </summary>
		public bool IsAutoZoom { get; set; } = true;

		/// <summary>
		/// If <see langword="true"/>, allow the user to zoom the map.
		/// </summary>
		public bool AllowViewerZoom { get; set; } = true;

		/// <summary>
		/// The <see cref="MapTheme.Id"/> to use.
		/// </summary>
		public Guid ThemeId { get; set; } = MapTheme.Default.Id;

		/// <summary>
		/// The last selected map position (position and zoom level). This is used for persistence,
		/// to show the map exactly as it was shown when the viewer/analyzer last navigated away.
		/// </summary>
		public MapPosition CurrentPosition { get; set; }
	}
}
