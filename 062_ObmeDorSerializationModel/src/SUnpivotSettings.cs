/*
 * Unpivot step settings: the columns to unpivot, one pivot column, pass-through columns and
 * measure columns. The three lists start empty, while PivotColumnSettings starts null.
 */
namespace ObmeDor.SerializationModel
{
	public class SUnpivotSettings
	{
		public IList<SUnpivotColumnSettings> UnpivotColumnSettings { get; set; } = new List<SUnpivotColumnSettings>();
		public SPivotColumnSettings PivotColumnSettings { get; set; }
		public IList<SPassThroughColumnSettings> PassThroughColumnSettings { get; set; } = new List<SPassThroughColumnSettings>();
		public IList<SUnpivotMeasureColumnSettings> MeasureColumnSettings { get; set; } = new List<SUnpivotMeasureColumnSettings>();
	}
}
