namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Which columns a history step tracks and the columns it adds.
	/// </summary>
	public class SHistorySettings
	{
		public IList<SColumnTrackingTypes> ColumnTrackingTypes { get; set; } = new List<SColumnTrackingTypes>();
		public SHistoryRevisionColumnSettings RevisionColumnSettings { get; set; }
		public SHistoryRevisionStartColumnSettings RevisionStartColumnSettings { get; set; }
		public SHistoryRevisionEndColumnSettings RevisionEndColumnSettings { get; set; }
		public SHistoryIsCurrentColumnSettings IsCurrentColumnSettings { get; set; }
		public SHistoryDurationColumnSettings DurationColumnSettings { get; set; }
	}

	/// <summary>
	/// How one column is tracked by a history step.
	/// </summary>
	public class SColumnTrackingTypes
	{
		public SColumnId ColumnId { get; set; }
		public SColumnTrackingType TrackingType { get; set; }
		public SColumnUpdateOptions Options { get; set; }
	}

	/// <summary>
	/// An output column a history step adds: its id, name and data type.
	/// </summary>
	public abstract class SHistoryOutputColumnSettings
	{
		public SColumnId ColumnId { get; set; }
		public SDatabaseObjectName Name { get; set; }
		public SDataType DataType { get; set; }
	}

	public class SHistoryRevisionColumnSettings : SHistoryOutputColumnSettings
	{
	}

	public class SHistoryRevisionStartColumnSettings : SHistoryOutputColumnSettings
	{
	}

	public class SHistoryRevisionEndColumnSettings : SHistoryOutputColumnSettings
	{
	}

	public class SHistoryIsCurrentColumnSettings : SHistoryOutputColumnSettings
	{
	}

	public class SHistoryDurationColumnSettings : SHistoryOutputColumnSettings
	{
	}

	public class SHistoryCompensatingColumnSettings : SHistoryOutputColumnSettings
	{
	}

	/// <summary>
	/// How history is reported; which column settings are filled depends on ReportingFormat.
	/// </summary>
	public class SHistoryReportingSettings
	{
		public SHistoryReportingFormat ReportingFormat { get; set; }
		public SHistoryRevisionDateColumnSettings RevisionDateColumnSettings { get; set; }
		public SHistoryCompensatingColumnSettings CompensatingColumnSettings { get; set; }
		public SHistorySnapshotDateColumnSettings SnapshotDateColumnSettings { get; set; }
	}

	public class SHistoryRevisionDateColumnSettings
	{
		public SColumnId ColumnId { get; set; }
		public SDatabaseObjectName Name { get; set; }
	}

	public class SHistorySnapshotDateColumnSettings
	{
		public SColumnId ColumnId { get; set; }
		public SDatabaseObjectName Name { get; set; }
		public SRelationshipReference DateRelationship { get; set; }
	}
}
