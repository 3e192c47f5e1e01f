using System;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
	/// <summary>
	/// An axis group that contains X axes (horizontal/X axis type).
	/// </summary>
	public class XChartAxisGroup : ChartAxisGroup
	{
		/// <summary>
		/// Gets the axis index, i.e. wether this is a horizontal or a vertical
		/// <see cref="ChartAxisGroup"/>.
		/// </summary>
		public override AxisIndex AxisIndex => AxisIndex.X;

		/// <summary>
		/// Initializes a new instance of the <see cref="XChartAxisGroup"/> class.
		/// </summary>
		/// <remarks>
		/// XML Serialization.
		/// </remarks>
		[ForXmlSerializationOnly]
		public XChartAxisGroup() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="XChartAxisGroup"/> class.
		/// </summary>
		/// <param name="primaryAxis">The primary axis (<see cref="ChartAxisGroup.PrimaryAxis"/>).</param>
		public XChartAxisGroup(ChartAxis primaryAxis) : base(primaryAxis) {}

		/// <summary>
		/// The default X title chart axis group.
		/// </summary>
		public static XChartAxisGroup Default => new XChartAxisGroup(DefaultAxis);

		/// <summary>
		/// The default X title chart axis.
		/// </summary>
		public static ChartAxis DefaultAxis => new ChartAxis(PrimaryXAxisId);

		/// <summary>
		/// The default primary X axis id.
		/// </summary>
		public static readonly Guid PrimaryXAxisId = new Guid("58CEFD45-E781-4B74-90CF-0868CD1CE335");
	}
}
