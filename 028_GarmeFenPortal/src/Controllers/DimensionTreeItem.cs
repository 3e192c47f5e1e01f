/*
 * Recursive record describing one node of a dimension tree. It has a required caption plus
 * optional dimension, hierarchy, level, member, measure, calculated member, named set and folder
 * fields, with child nodes nested through Children.
 */
using Pelvazo.Attributes;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Controllers
{
	[UsedInTypeScript]
	public record DimensionTreeItem(string Caption)
	{
		public  string                Dimension        { get; init; }
		public  string                Hierarchy        { get; init; }
		public  string                Attribute        { get; init; }
		public  string                Level            { get; init; }
		public  int?                  LNum             { get; init; }
		public  string                Member           { get; init; }
		public  string                MeasureGroup     { get; init; }
		public  string                Measure          { get; init; }
		public  System.Guid?          CalcMember       { get; init; }
		public  System.Guid?          NamedSet         { get; init; }
		public  string                Folder           { get; init; }
		public  DisplayFolderType?    FolderType       { get; init; }
		public  bool?                 Search           { get; init; }
		/// <summary>
		/// Dimensionality alone has a public setter, so it can change after construction while
		/// every other property is init-only.
		/// </summary>
		public  string[]              Dimensionality   { get; set; }
		public  DimensionTreeItem[]   Children         { get; init; }
	}
}
