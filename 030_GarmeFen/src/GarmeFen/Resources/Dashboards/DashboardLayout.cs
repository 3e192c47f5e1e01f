using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Pelvazo.Attributes;
using NotNullAttribute = Pelvazo.Attributes.NotNullAttribute;
using GarmeFen.Core;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Dashboards
{
	/// <summary>
	/// This class defines the layout of a <see cref="Dashboard"/> or
	/// a part of a <see cref="Dashboard"/> (a <see cref="DashboardSubCell"/> if it
	/// contains another dashboard) - it also contains the background for this layout.
	/// </summary>
	[Serializable]
	[AllowLegacyDeserialization]
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Conventional")]
	public class DashboardLayout
	{
		/// <summary>
		/// The empty size - signifying that a viewer is free to use
		/// its default size.
		/// </summary>
		[UsedImplicitly]
		public static readonly Size DefaultSize = Size.Empty;
		/// <summary>
		/// A size specifying a number of pixels for desktop screens - including scrollbars.
		/// </summary>
		[UsedImplicitly]
		public static readonly Size DesktopWideSize = new Size(1280, 768);

		/// <summary>
		/// The division direction of all cells described by <see cref="RootNode"/>.
		/// </summary>
		public CellSplitDirection Orientation { get; set; }
		/// <summary>
		/// Determines whether this layout contains an appropriate set of
		/// print sizes - that is whether its display size is equal to <see langword="null"/> or
		/// <see cref="Size.Empty"/> or an A4 format size.
		/// </summary>
		public bool HasPrintSizes { get; set; }
		/// <summary>
		/// Used to determine the size of this layout.
		/// </summary>
		public DashboardSizeMode SizeMode { get; set; }
		/// <summary>
		/// Null leaves the zoom behaviour unset, unlike SizeMode, which always holds a value.
		/// </summary>
		public DashboardZoomMode? ZoomMode { get; set; }
		/// <summary>
		/// The size only applies when <see cref="SizeMode"/> is
		/// <see cref="DashboardSizeMode.CustomSize"/>.
		/// </summary>
		public Size Size { get; set; }
		/// <summary>
		/// Determines whether the titles of the <see cref="DashboardCell"/>s in this
		/// layout should be displayed.
		/// </summary>
		/// <seealso cref="DashboardCell.Title"/>
		public bool ShowTitles { get; set; } = true;
		/// <summary>
		/// The background cell for this layout.
		/// </summary>
		[NotNull]
		public DashboardCell BackgroundCell { get; set; } = new DashboardCell();
		/// <summary>
		/// The root node of the cells to show.
		/// </summary>
		public DashboardNode RootNode { get; set; } = DashboardNode.CreateNewLeafNode();

		/// <summary>
		/// Initializes a new instance of the <see cref = "DashboardLayout"/> class.
		/// </summary>
		public DashboardLayout() {}
	}

	/// <summary>
	/// Provides easier-to-use extension methods on the <see cref="CellSplitDirection"/> type.
	/// </summary>
	public static class DashboardExtensions
	{
		/// <summary>
		/// Returns the opposite <paramref name="direction"/>. That means, the given
		/// <see cref="CellSplitDirection.Horizontal"/> is returned as
		/// <see cref="CellSplitDirection.Vertical"/>. In addition, the
		/// <see cref="CellSplitDirection.Vertical"/> is returned as
		/// <see cref="CellSplitDirection.Horizontal"/>. <see cref="CellSplitDirection.None"/>
		/// is unaffected by this method.
		/// </summary>
		/// <example>
		/// <code>
		///		CellSplitDirection horizontal = CellSplitDirection.Horizontal;
		///		CellSplitDirection vertical = horizontal.Flip();
		///		Debug.Assert(vertical == CellSplitDirection.Vertical); // true.
		///		CellSplitDirection none = CellSplitDirection.None;
		///		CellSplitDirection stillNone = none.Flip(); // still CellSplitDirection.None.
		/// </code>
		/// </example>
		/// <param name="direction">The <see cref="CellSplitDirection"/> to flip.</param>
		public static CellSplitDirection Flip(this CellSplitDirection direction)
		{
			// Any value other than the two split directions, including None and undefined enum
			// values, maps to None.
			switch (direction) {
				case CellSplitDirection.Vertical:
					return CellSplitDirection.Horizontal;
				case CellSplitDirection.Horizontal:
					return CellSplitDirection.Vertical;
				default:
					return CellSplitDirection.None;
			}
		}
	}
}
