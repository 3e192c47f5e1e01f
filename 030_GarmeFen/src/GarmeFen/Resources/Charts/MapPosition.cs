using System;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
	/// <summary>
	/// Represents a position - the zoom level and center coordinates to show.
	/// In a map.
	/// </summary>
	[Serializable]
	[UsedInTypeScript]
	public class MapPosition
	{
		/// <summary>
		/// Gets or sets the zoom level.
		/// </summary>
		public int ZoomLevel { get; set; }

		/// <summary>
		/// Gets or sets the coordinates for the center of the map.
		/// </summary>
		public GeographicPoint Coordinates { get; set; }
	}

}
