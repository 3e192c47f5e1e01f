/*
 * One analytics hierarchy: an id, a localizable name and description, levels (an empty list by
 * default), and enabled and force-natural flags. The suppression silences an analyzer rule about
 * its settable list.
 */
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.SerializationModel
{
	[SuppressMessage("Usage", "CA2227: Use a read only collection type")]
	public class SHierarchyAnalytics
	{
		public string Id { get; set; }
		public SLocalizableString Name { get; set; }
		public SLocalizableString Description { get; set; }
		public IList<SHierarchyLevel> Levels { get; set; } = new List<SHierarchyLevel>();
		public bool Enabled { get; set; }
		public bool ForceNatural { get; set; }
	}
}
