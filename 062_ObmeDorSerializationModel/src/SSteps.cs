namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// The first step of a pipeline whose loader maps its columns; it is a mapping step, so it is
	/// matched before <see cref="SMappingStep"/>.
	/// </summary>
	public class SInitialMappingStep : SMappingStep
	{
	}

	/// <summary>
	/// The first step of a pipeline whose loader passes its columns through unchanged.
	/// </summary>
	public class SInitialPassThroughStep : SStep
	{
	}

	public class SHistoryStep : SStep
	{
		public SHistorySettings HistorySettings { get; set; }
		public SHistoryReportingSettings HistoryReportingSettings { get; set; }
		public string HistoryTableId { get; set; }
	}

	public class SRestStep : SStep
	{
		public SRestSettings RestSettings { get; set; }
	}
}
