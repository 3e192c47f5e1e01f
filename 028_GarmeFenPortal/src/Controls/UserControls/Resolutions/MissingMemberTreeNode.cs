/*
 * Describes one missing schema item in a resolution tree: its kind, where it is used, its parent,
 * and its original and replacement name and description. The class is serializable, so a node can
 * be persisted as a whole. Three read-only properties derive display values from MissingNodeType:
 * a localized label, the matching dimension-tree node type, and an icon path.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.MissingMembers;
using Pelvazo.Query;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	[Serializable]
	public class MissingMemberTreeNode
	{
		public bool CanRemove { get; set; }
		public string Id { get; set; }
		public Guid? ParentId { get; set; }
		public string OriginalName { get; set; }
		public string OriginalDescription { get; set; }
		public string NewName { get; set; }
		public string NewDescription { get; set; }
		public SchemaObjectUsages Usage { get; set; }
		public MissingMemberType MissingNodeType { get; set; }
		public string NodeTypeString
		{
			get { return MissingNodeType.GetLocalized(); }
		}

		/// <summary>
		/// Cube, Measure and Text have no case here, so they fall to NotApplicable.
		/// CalculationMeasure maps to Calculation rather than to Measure.
		/// </summary>
		public NodeType CompatibleDimensionTreeNodeType
		{
			get{
				switch (MissingNodeType)
				{
					case MissingMemberType.MeasureGroup:
						return NodeType.MeasureGroup;
					case MissingMemberType.CalculationMeasure:
						return NodeType.Calculation;
					case MissingMemberType.Dimension:
						return NodeType.Dimension;
					case MissingMemberType.Hierarchy:
						return NodeType.Hierarchy;
					case MissingMemberType.Attribute:
						return NodeType.Attribute;
					case MissingMemberType.Level:
						return NodeType.Level;
					case MissingMemberType.NamedSet:
						return NodeType.NamedSet;
					case MissingMemberType.Member:
						return NodeType.Member;
					case MissingMemberType.MemberProperty:
						return NodeType.MemberProperty;
					default:
						return NodeType.NotApplicable;
				}
			}
		}

		/// <summary>
		/// Measure and CalculationMeasure share the measure icon. Text uses the general information
		/// image from the web core content. Every other kind without a case returns null, so
		/// callers must allow for a missing image.
		/// </summary>
		public ContentPath ImagePath
		{
			get
			{
				switch (MissingNodeType)
				{
					case MissingMemberType.Cube:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_Cube_svg;
					case MissingMemberType.MeasureGroup:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_MeasureGroup_svg;
					case MissingMemberType.Measure:
					case MissingMemberType.CalculationMeasure:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_Measure_svg;
					case MissingMemberType.Dimension:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_Dimension_svg;
					case MissingMemberType.Hierarchy:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_Hierarchy_svg;
					case MissingMemberType.Attribute:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_Attributes_svg;
					case MissingMemberType.Level:
						// Every Level node gets the Level0 image, whatever its depth.
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_Level0_svg;
					case MissingMemberType.NamedSet:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_NamedSet_svg;
					case MissingMemberType.Member:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_Member_svg;
					case MissingMemberType.MemberProperty:
						return PortalContent.Controls_TreeViews_DimensionTrees_Images_MemberProperty_svg;
					case MissingMemberType.Text:
						return WebCoreContent.Images_Information_svg;
					default:
						return null;
				}
			}
		}
	}
}
