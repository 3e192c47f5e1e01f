/*
 * Models a cube member in the remapping tree, keyed by unique name with an optional hierarchy
 * name. CubeParent prefers that hierarchy; otherwise it builds a level or hierarchy node from the
 * member's unique name minus its last part. Merging fills a missing hierarchy name from the other
 * node.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.MissingMembers
{
	[Serializable]
	[DebuggerDisplay("Member: {UniqueName}")]
	public class MemberNode : UniqueNameNode
	{
		private string _hierarchyUniqueName;

		public MemberNode(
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
				if (_hierarchyUniqueName.IsNotEmpty()) return new HierarchyNode(_hierarchyUniqueName, null);
				// With four or more parts, the parent is a level made of all but the last part.
				// With two or three parts, it is a hierarchy from all but the last part, so a
				// three-part name skips its level. A single part gives no parent.
				if (UniqueNameParts.CountExceeds(3)) return new LevelNode(Pelvazo.Query.QueryParts.UniqueNameHelper.JoinUniqueNameParts(UniqueNameParts.SkipLast(1)), null);
				if (UniqueNameParts.CountExceeds(1)) return new HierarchyNode(Pelvazo.Query.QueryParts.UniqueNameHelper.JoinUniqueNameParts(UniqueNameParts.SkipLast(1)), null);
				return null;
			}
		}

		/// <summary>
		/// Re-split on every access.
		/// </summary>
		private IEnumerable<string> UniqueNameParts => Pelvazo.Query.QueryParts.UniqueNameHelper.SplitUniqueName(UniqueName);

		protected override IUniqueNameCubeObject GetCubeObject(ICubeDefinition cubeDef, string mappedUniqueName)
			=> cubeDef.GetMember(mappedUniqueName);

		public override MissingMemberType NodeType => MissingMemberType.Member;

		public override SchemaRemapNode MergeWith(SchemaRemapNode other)
		{
			_hierarchyUniqueName = _hierarchyUniqueName ?? ((MemberNode)other)._hierarchyUniqueName;
			return base.MergeWith(other);
		}

		#region Properties for serializing

		[ForXmlSerializationOnly]
		public MemberNode() { }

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
