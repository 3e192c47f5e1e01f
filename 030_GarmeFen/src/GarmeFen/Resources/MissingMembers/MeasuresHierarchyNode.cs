/*
 * A fixed hierarchy node named [Measures] with no dimension name, serving as the parent of
 * measures and measure groups.
 */
using System;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers
{
	[Serializable]
	public class MeasuresHierarchyNode : HierarchyNode
	{
		public MeasuresHierarchyNode()
			: base("[Measures]", null)
		{
		}

		public override MissingMemberType NodeType => MissingMemberType.MeasuresHierarchy;
	}
}
