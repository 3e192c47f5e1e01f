/*
 * Record holding a history step's state on top of the common step state: its history settings,
 * reporting settings and the id of the table it materializes into. HistorySettings can only be set
 * at construction or through a with-expression, while ReportingSettings and HistoryTableId stay
 * settable so HistoryStep can update them in place. The region at the end hand-writes the members
 * a record would otherwise generate, so that display, hashing, equality and copying all cover
 * these three fields.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public record HistoryStepState : StepState
{
	private readonly HistorySettings historySettings;
	private IHistoryReportingSettingsState reportingSettings;
	private HistoryTableId historyTableId;


	public HistoryStepState(Guid id,
							string name,
							IPipelineTableSchema? inputSchema,
							HistorySettings historySettings,
							IHistoryReportingSettingsState measureGroupSettings)
		: base(id, name, inputSchema)
	{
		HistorySettings = historySettings;
		ReportingSettings = measureGroupSettings;

		// The short constructor starts with an empty table id, which stays until a value is
		// assigned through the HistoryTableId setter.
		HistoryTableId = new HistoryTableId(string.Empty);
	}


	/// <summary>
	/// Restores a complete state, including transform settings, filter, data info, column notes and
	/// an existing table id.
	/// </summary>
	public HistoryStepState(Guid id,
							string name,
							HistorySettings historySettings,
							IHistoryReportingSettingsState measureGroupSettings,
							CalculationTransformSettings calculationTransformSettings,
							LookupTransformSettings lookupTransformSettings,
							UnmapTransformSettings unmapTransformSettings,
							FilterSettings filterSettings,
							IMutablePipelineTableSchema? inputSchema,
							IStepDataInfo dataInfo,
							IColumnNotes columnNotes,
							HistoryTableId historyTableId)
		: base(id, name, calculationTransformSettings, lookupTransformSettings, unmapTransformSettings, filterSettings,
			inputSchema, dataInfo, columnNotes)
	{
		HistorySettings = historySettings;
		ReportingSettings = measureGroupSettings;
		HistoryTableId = historyTableId;
	}


	public HistorySettings HistorySettings
	{
		get => historySettings;
		init => historySettings = value;
	}

	public IHistoryReportingSettingsState ReportingSettings
	{
		get => reportingSettings;
		set => reportingSettings = value;
	}

	public HistoryTableId HistoryTableId
	{
		get => historyTableId;
		set => historyTableId = value;
	}


	// @formatter:off
	// ************************************************************************************
	#region Codestyle & Auto-Generated Code

	public override string ToString()
	{
		var builder = new System.Text.StringBuilder();
		builder.Append("HistoryStepState");
		builder.Append(" { ");
		// PrintMembers here always returns true, so a space is always written before the closing
		// brace.
		if (this.PrintMembers(builder))
		{
			builder.Append(' ');
		}
		builder.Append('}');
		return builder.ToString();
	}


	protected override bool PrintMembers(System.Text.StringBuilder builder)
	{
		// The comma is written only when the base record printed members of its own, which keeps
		// the output free of a leading separator.
		if (base.PrintMembers(builder))
		{
			builder.Append(", ");
		}
		builder.Append("HistorySettings = ");
		builder.Append((object?)this.HistorySettings);
		builder.Append(", ReportingSettings = ");
		builder.Append((object?)this.ReportingSettings);
		builder.Append(", HistoryTableId = ");
		builder.Append((object?)this.HistoryTableId);
		return true;
	}


	public override int GetHashCode()
	{
		// Each step multiplies the running hash by -1521134295 and adds the next field's hash, in
		// the order base, history settings, reporting settings, table id; overflow wraps in the
		// default unchecked context. It uses the same fields as Equals, so equal states hash
		// alike.
		return (((base.GetHashCode() * -1521134295
				  + EqualityComparer<HistorySettings>.Default.GetHashCode(this.historySettings)) * -1521134295
				 + EqualityComparer<IHistoryReportingSettingsState>.Default.GetHashCode(this.reportingSettings)) *
				-1521134295
				+ EqualityComparer<HistoryTableId>.Default.GetHashCode(this.historyTableId));
	}


	public virtual bool Equals(HistoryStepState other)
	{
		// Because && binds tighter than ||, a reference match returns true at once; otherwise the
		// base state and all three fields must match under their default comparers.
		return ReferenceEquals(this, other) || base.Equals(other) &&
			   EqualityComparer<HistorySettings>.Default.Equals(this.historySettings, other.historySettings) &&
			   EqualityComparer<IHistoryReportingSettingsState>.Default.Equals(this.reportingSettings,
				   other.reportingSettings) &&
			   EqualityComparer<HistoryTableId>.Default.Equals(this.historyTableId, other.historyTableId);
	}


	/// <summary>
	/// Copy constructor used by with-expressions; it copies the three field values as they are,
	/// with no deep clone.
	/// </summary>
	protected HistoryStepState(HistoryStepState original) : base(original)
	{
		historySettings = original.historySettings;
		reportingSettings = original.reportingSettings;
		historyTableId = original.historyTableId;
	}

	#endregion
}
// @formatter:on
