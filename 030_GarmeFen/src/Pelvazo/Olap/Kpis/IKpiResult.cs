/*
 * Describes one computed KPI outcome as formatted values, named pins, history points and
 * time-member strings, in a shape that XmlSerializer can read and write.
 */
using System.Collections.Generic;
using GarmeFen.Core.Uniques;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using System.Xml.Serialization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;

namespace Pelvazo.Olap.Kpis
{
	/// <summary>
	/// XmlInclude lists the concrete result types the serializer may meet behind this interface.
	/// </summary>
	[XmlInclude(typeof(KpiResult))]
	[XmlInclude(typeof(KpiCompositeResult))]
	public interface IKpiResult
	{
		FormattedNumber Actual { get; }
		FormattedNumber Anchor { get; set; }
		List<NamedKpiResult> Boundaries { get; }
		string Caption { get; }
		List<NamedKpiResult> OtherPins { get; }
		FormattedNumber Previous { get; }
		FormattedNumber RollupValue { get; }
		FormattedNumber Target { get; }
		FormattedNumber Trend { get; }
		List<double?> History { get; }
		FormattedNumber Variance { get; }

		string TimeMembersOfActual { get; }
		string TimeMembersOfAnchor { get; }
		string TimeMembersOfTarget { get; }

		/// <summary>
		/// Kept out of the XML, so this flag is lost on a serialize and deserialize round trip.
		/// </summary>
		[XmlIgnore]
		bool InvalidAnchor { get; set; }

		SerializableUnknownType<IKpiResult> PreviousResult { get; }
	}
}
