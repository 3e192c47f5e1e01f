/*
 * Describes one node of a cube tree, with its id, parent id, display text, image and unique name.
 */
#nullable disable
namespace GarmeFen.Presentation.CubeConfiguration
{
	using Pelvazo.Web.Core;

	public class CubeItem
	{
		public string NodeId { get; set; }
		public string ParentNodeId { get; set; }
		public string ToolTip { get; set; }
		public ContentPath ImagePath { get; set; }
		public string Text { get; set; }
		public bool Populated { get; set; }
		public string NodeType { get; set; }
		public string UniqueName { get; set; }
	}
}
