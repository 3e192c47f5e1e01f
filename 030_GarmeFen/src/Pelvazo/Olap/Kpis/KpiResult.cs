/*
 * Holds one KPI's formatted values, time member descriptions, boundaries, pins and history. Its
 * previous period is kept as a nested result, whose Actual supplies Previous.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Serialization;

namespace Pelvazo.Olap.Kpis;

[Serializable]
public class KpiResult : IKpiResult
{
	public KpiResult() { }

	/// <summary>
	/// FormattedNumber members default to Empty and lists default to empty, so readers need no null
	/// checks unless a caller assigns null.
	/// </summary>
	public FormattedNumber Actual { get; set; } = FormattedNumber.Empty;

	public string TimeMembersOfActual { get; set; }

	public FormattedNumber Anchor { get; set; } = FormattedNumber.Empty;

	public string TimeMembersOfAnchor { get; set; }

	/// <summary>
	/// Left out of XML serialization, so it reads back as false.
	/// </summary>
	[XmlIgnore]
	public bool InvalidAnchor { get; set; }

	public List<NamedKpiResult> Boundaries { get; set; } = new List<NamedKpiResult>();

	public string Caption { get; set; }

	/// <summary>
	/// Each call returns a new instance.
	/// </summary>
	public static KpiResult Empty => 
		new KpiResult { Anchor = FormattedNumber.Empty };

	public List<NamedKpiResult> OtherPins { get; set; } = new List<NamedKpiResult>();

	/// <summary>
	/// Read-only value taken from the previous period's Actual, or Empty when there is no previous
	/// result.
	/// </summary>
	public FormattedNumber Previous
	{
		get
		{
			if (PreviousResult == null)
				return FormattedNumber.Empty;

			return PreviousResult.Value.Actual;
		}
	}

	public FormattedNumber RollupValue { get; set; } = FormattedNumber.Empty;

	public FormattedNumber Target { get; set; } = FormattedNumber.Empty;

	public string TimeMembersOfTarget { get; set; }


	public FormattedNumber Trend { get; set; } = FormattedNumber.Empty;

	public List<double?> History { get; set; } = new List<double?>();

	public FormattedNumber Variance { get; set; } = FormattedNumber.Empty;

	public SerializableUnknownType<IKpiResult> PreviousResult { get; set; }
}
