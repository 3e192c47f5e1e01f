/*
 * Dimension-level analytics: an enabled flag, lite mode, dimension type, and hierarchies, which
 * start as an empty list.
 */
namespace ObmeDor.SerializationModel
{
	public class SDimensionAnalytics
	{
		public bool Enabled { get; set; }
		public IList<SHierarchyAnalytics> Hierarchies { get; set; } = new List<SHierarchyAnalytics>();
		public bool LiteMode { get; set; }
		public SAnalyticsDimensionType DimensionType { get; set; }
	}
}
