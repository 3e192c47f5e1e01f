/*
 * Models a measure in the remapping tree. It is identified by unique name, always parented by a
 * new MeasuresHierarchyNode, and looked up through the cube definition's measure accessor; the
 * rest of its remapping behaviour comes from UniqueNameNode.
 */
using System;
using System.Diagnostics;
using Pelvazo.Attributes;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers
{
	[Serializable]
	[DebuggerDisplay("Measure: {UniqueName}")]
	public class MeasureNode : UniqueNameNode
	{
		public MeasureNode(
			[NotNull] string uniqueName,
			[CanBeNull] string caption = null,
			[CanBeNull] string description = null,
			SchemaObjectUsages usage = SchemaObjectUsages.None
			)
			: base(uniqueName, caption, description, usage)
		{
		}

		#region Properties for serializing

		[ForXmlSerializationOnly]
		public MeasureNode() { }

		#endregion

		/// <summary>
		/// Each access creates a new node.
		/// </summary>
		public override SchemaRemapNode CubeParent => new MeasuresHierarchyNode();

		public override MissingMemberType NodeType => MissingMemberType.Measure;

		protected override IUniqueNameCubeObject GetCubeObject(ICubeDefinition cubeDef, string mappedUniqueName)
			=> cubeDef.GetMeasure(mappedUniqueName);
	}
}
