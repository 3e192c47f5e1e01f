/*
 * Combines several named KPI results under one object and serves every IKpiResult member from the
 * entry stored under AggregateKey. Reads and the two setters all pass through AggregateResult, so
 * they throw if that entry is missing.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Serialization;

namespace Pelvazo.Olap.Kpis;

[Serializable]
public class KpiCompositeResult : IKpiResult
{
	/// <summary>
	/// Dictionary key under which the aggregate result must be stored.
	/// </summary>
	public static readonly string AggregateKey = "AggregateKpiResult";

	private KpiCompositeResult()
	{
	}

	/// <summary>
	/// Keeps the caller's dictionary itself, so later changes to it show up here.
	/// </summary>
	public KpiCompositeResult(IDictionary<string, IKpiResult> results)
	{
		_results = results;
	}

	private IDictionary<string, IKpiResult> _results;

	public IDictionary<string, IKpiResult> Results => _results;

	/// <summary>
	/// Throws InvalidOperationException when no AggregateKey entry exists, so every member below
	/// throws in that case too.
	/// </summary>
	public IKpiResult AggregateResult
	{
		get
		{
			if (!Results.ContainsKey(AggregateKey))
				throw new InvalidOperationException("Composite KPI result contained no aggregate");

			return Results[AggregateKey];
		}
	}

	#region IKpiResult members
	public FormattedNumber Actual => AggregateResult.Actual;

	public string TimeMembersOfActual => AggregateResult.TimeMembersOfActual;

	/// <summary>
	/// Writes go through to the aggregate result stored in the dictionary.
	/// </summary>
	public FormattedNumber Anchor { get => AggregateResult.Anchor; set => AggregateResult.Anchor = value; }

	public string TimeMembersOfAnchor => AggregateResult.TimeMembersOfAnchor;

	public bool InvalidAnchor { get => AggregateResult.InvalidAnchor; set => AggregateResult.InvalidAnchor = value; }

	public List<NamedKpiResult> Boundaries => AggregateResult.Boundaries;

	public string Caption => AggregateResult.Caption;

	public List<NamedKpiResult> OtherPins => AggregateResult.OtherPins;

	public FormattedNumber Previous => AggregateResult.Previous;

	public SerializableUnknownType<IKpiResult> PreviousResult => AggregateResult.PreviousResult;

	public FormattedNumber RollupValue => AggregateResult.RollupValue;

	public FormattedNumber Target => AggregateResult.Target;

	public string TimeMembersOfTarget => AggregateResult.TimeMembersOfTarget;

	public FormattedNumber Trend => AggregateResult.Trend;

	public List<double?> History => AggregateResult.History;

	public FormattedNumber Variance => AggregateResult.Variance;
	#endregion
}
