using System;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace GarmeFen.Resources.Charts
{
	/// <summary>
	/// Appearance settings for a single point (displaying a data 'cell').
	/// </summary>
	public class PointAppearance
	{
		/// <summary>
		/// The color of this point, e.g. "red" or "#FF1100". Format must be valid CSS.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Type is same as System.String but will be imported as string in TypeScript")]
		public string Color { get; set; }

		/// <summary>
		/// The options for displaying the label (if any).
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Type is same as System.Int32 but will be imported as int in TypeScript")]
		public LabelOptions? LabelOptions { get; set; }

		/// <summary>
		/// The color of the label (if any), e.g. "red" or "#FF1100". Format must be valid CSS.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Type is same as System.String but will be imported as string in TypeScript")]
		public string LabelColor { get; set; }

		/// <summary>
		/// Indicates whether the point is transparent (invisible), but is interactive (has Tooltips).
		/// </summary>
		public bool? Transparent { get; set; }

		/// <summary>
		/// Indicates whether the point should be exploded ("popped" out from the pie or donut). 
		/// </summary>
		public bool IsExploded { get; set; }

		/// <summary>
		/// Indicates how the point should be displayed in point series charts (e.g. Line Chart).
		/// </summary>
		public MarkerType? MarkerType { get; set; }
	}

	/// <summary>
	/// A collection of point appearance settings.
	/// </summary>
	[Serializable]
	public class PointAppearanceContainer
	{
		/// <summary>
		/// The setter below swaps the whole dictionary for XML deserialization; code that already
		/// holds the Points reference keeps the old one afterwards.
		/// </summary>
		private SerializableDictionary<GarmeFen.Resources.CellSets.CellAddress, PointAppearance> _points = new SerializableDictionary<GarmeFen.Resources.CellSets.CellAddress, PointAppearance>();

		/// <summary>
		/// The point settings, keyed by cell position.
		/// </summary>
		public SerializableDictionary<GarmeFen.Resources.CellSets.CellAddress, PointAppearance> Points {
			get { return _points; }
			[ForXmlSerializationOnly]
			set { _points = value; }
		}

		/// <summary>
		/// All the point settings in this container.
		/// </summary>
		public System.Collections.Generic.IEnumerable<PointAppearance> All {
			// This is the live value collection, so changing the container while it is being
			// enumerated affects the enumeration.
			get { return Points.Values; }
		}

		/// <summary>
		/// Gets the <see cref="PointAppearance"/> settings at the specified position. Returns null if
		/// the cell is not present.
		/// </summary>
		/// <param name="cellAddress">The position.</param>
		/// <returns>The <see cref="PointAppearance"/> or <see langword="null" /> if not defined.</returns>
		public PointAppearance Get(GarmeFen.Resources.CellSets.CellAddress cellAddress)
		{
			// A missing address yields null rather than an exception, so callers must check for
			// it.
			return Points.GetOrDefault(cellAddress);
		}

		/// <summary>
		/// Gets or creates the <see cref="PointAppearance"/> settings for the specified position.
		/// </summary>
		/// <param name="cellAddress">The position.</param>
		/// <returns>The <see cref="PointAppearance"/> settings to set up.</returns>
		/// <remarks>
		/// This method is useful if you want to add options to a position, and
		/// you don't want to have to handle null values.
		/// </remarks>
		public PointAppearance GetOrCreate(GarmeFen.Resources.CellSets.CellAddress cellAddress)
		{
			// Unlike Get, this stores a new empty appearance on a miss, so the next read of the
			// same address returns the same instance.
			return Points.GetOrCreateNew(cellAddress, () => new PointAppearance());
		}

		/// <summary>
		/// Adds or overwrites the specified cell position with the specified appearance settings.
		/// </summary>
		/// <param name="cellAddress">The position.</param>
		/// <param name="pointAppearance">The point appearance.</param>
		public void Add(GarmeFen.Resources.CellSets.CellAddress cellAddress, PointAppearance pointAppearance)
		{
			// Whether a duplicate address overwrites or throws depends on
			// SerializableDictionary.Add, despite the summary above.
			Points.Add(cellAddress, pointAppearance);
		}

		/// <summary>
		/// Removes the point appearance for the specified cell position.
		/// </summary>
		/// <param name="cellAddress">The position.</param>
		public void Remove(GarmeFen.Resources.CellSets.CellAddress cellAddress)
		{
			Points.Remove(cellAddress);
		}

		/// <summary>
		/// Removes all appearance settings in this container.
		/// </summary>
		public void Clear()
		{
			Points.Clear();
		}
	}
}
