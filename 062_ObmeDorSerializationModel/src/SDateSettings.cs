/*
 * Date-range settings: first and last day, a relative-last-day flag with a year offset, culture
 * ids, a format string and calendar hierarchies. Both lists start null.
 */
namespace ObmeDor.SerializationModel
{
	public class SDateSettings
	{
		public DateTime FirstDay { get; set; }
		public DateTime LastDay { get; set; }
		public bool LastDayIsRelative { get; set; }
		public int LastDayYearOffset { get; set; }
		public IList<int> CultureLcids { get; set; }
		public string DateFormatString { get; set; }
		public IList<SCalendarHierarchy> CalendarHierarchies { get; set; }
		public SSemanticLayerType SemanticLayerType { get; set; }
	}
}
