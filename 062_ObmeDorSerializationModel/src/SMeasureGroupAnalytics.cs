/*
 * Measure-group flags, including whether to add a count measure, and that measure's localizable
 * name.
 */
namespace ObmeDor.SerializationModel
{
	public class SMeasureGroupAnalytics
	{
		public bool Enabled { get; set; }
		public bool AddCountMeasure { get; set; }
		public SLocalizableString CountMeasureName { get; set; }
	}
}
