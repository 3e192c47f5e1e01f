/*
 * Models a named set in the remapping tree, keyed by unique name with an optional hierarchy name
 * that is the only source of its parent. Merging fills a missing hierarchy name from the other
 * node.
 */
using System;
using System.Diagnostics;
using Pelvazo.Attributes;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers
{
	[Serializable]
	[DebuggerDisplay("Named Set: {UniqueName}")]
	public class NamedSetNode : UniqueNameNode
	{
		private string _hierarchyUniqueName;

		public NamedSetNode(
			[NotNull] string uniqueName,
			[CanBeNull] string hierarchyUniqueName,
			[CanBeNull] string caption = null,
			[CanBeNull] string description = null,
			SchemaObjectUsages usage = SchemaObjectUsages.None
			)
			: base(uniqueName, caption, description, usage)
		{
			_hierarchyUniqueName = hierarchyUniqueName;
		}

		public override SchemaRemapNode CubeParent
		{
			get
			{
				// Only null is tested and nothing is parsed from the unique name, so an empty
				// string still yields a HierarchyNode, while null yields no parent.
				if (_hierarchyUniqueName == null) return null;
				return new HierarchyNode(_hierarchyUniqueName, null);
			}
		}

		public override MissingMemberType NodeType => MissingMemberType.NamedSet;

		protected override IUniqueNameCubeObject GetCubeObject(ICubeDefinition cubeDef, string mappedUniqueName)
			=> cubeDef.GetNamedSet(mappedUniqueName);

		public override SchemaRemapNode MergeWith(SchemaRemapNode other)
		{
			// The cast runs only when this node's own name is null.
			_hierarchyUniqueName = _hierarchyUniqueName ?? ((NamedSetNode)other)._hierarchyUniqueName;
			return base.MergeWith(other);
		}

		#region Properties for serializing

		[ForXmlSerializationOnly]
		public NamedSetNode() { }

		public string HierarchyUniqueName
		{
			[ForXmlSerializationOnly]
			get { return _hierarchyUniqueName; }
			[ForXmlSerializationOnly]
			set { _hierarchyUniqueName = value; }
		}

		#endregion
	}
}
