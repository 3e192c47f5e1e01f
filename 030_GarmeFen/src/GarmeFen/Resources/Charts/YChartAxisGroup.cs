using System;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
	/// <summary>
	/// An axis group that contains Y-axes (vertical Y axis type).
	/// </summary>
	public class YChartAxisGroup : ChartAxisGroup
	{
		/// <summary>
		/// Gets the axis index, i.e. wether this is a horizontal or a vertical
		/// <see cref="ChartAxisGroup"/>.
		/// </summary>
		public override AxisIndex AxisIndex => AxisIndex.Y;

		/// <summary>
		/// Initializes a new instance of the <see cref="YChartAxisGroup"/> class.
		/// </summary>
		/// <remarks>
		/// For XML serialization.
		/// </remarks>
		[ForXmlSerializationOnly]
		public YChartAxisGroup() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="YChartAxisGroup"/> class.
		/// </summary>
		/// <param name="primaryAxis">The primary axis (<see cref="ChartAxisGroup.PrimaryAxis"/>).</param>
		public YChartAxisGroup(ChartAxis primaryAxis) : base(primaryAxis) { }

		/// <summary>
		/// The default Y title chart axis group.
		/// </summary>
		/// <remarks>
		/// This instance has the <see cref="ChartAxisGroup.DisplayMajorGrid"/> property set to
		/// <see langword="true"/> by default.
		/// </remarks>
		public static YChartAxisGroup Default => new YChartAxisGroup(DefaultAxis)
		{
			DisplayMajorGrid = true
		};

		/// <summary>
		/// The default Y title chart axis.
		/// </summary>
		public static ChartAxis DefaultAxis => new ChartAxis(PrimaryYAxisId);

		/// <summary>
		/// The default primary Y axis id.
		/// </summary>
		public static readonly Guid PrimaryYAxisId = new Guid("78049AE8-A1DD-45E9-A3FB-76A503119CE2");
	}
}
