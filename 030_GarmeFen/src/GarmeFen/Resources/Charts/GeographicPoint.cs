using System;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
	/// <summary>
	/// Represents a geographical point, defined by latitude and longitude.
	/// </summary>
	[Serializable]
	[UsedInTypeScript]
	public class GeographicPoint
	{
		/// <summary>
		/// Gets or sets the latitude.
		/// </summary>
		public double Latitude { get; set; }

		/// <summary>
		/// Gets or sets the longitude.
		/// </summary>
		public double Longitude { get; set; }
	}

}
