/*
 * Models a cube level in the remapping tree, keyed by unique name with an optional hierarchy name
 * used to build its HierarchyNode parent. When that name is absent, the parent hierarchy is taken
 * from the leading parts of the level's unique name.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Text;

namespace GarmeFen.Resources.MissingMembers
{
	[Serializable]
	[DebuggerDisplay("Level: {UniqueName}")]
	public class LevelNode : UniqueNameNode
	{
		private string _hierarchyUniqueName;

		public LevelNode(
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
				string hierarchy = _hierarchyUniqueName.NullIfEmpty() ?? ParsedHierarchyUniqueName;
				if (!hierarchy.IsNotEmpty()) return null;
				// The dimension name is left null, so that node derives its own parent from the
				// hierarchy name.
				return new HierarchyNode(hierarchy, null);
			}
		}

		private string ParsedHierarchyUniqueName
		{
			get
			{
				var nameParts = Pelvazo.Query.QueryParts.UniqueNameHelper.SplitUniqueName(UniqueName).ToList();
				// A name of three or more parts yields its first two parts rejoined, and a
				// two-part name yields its first part; a single part gives null and so no
				// CubeParent.
				if (nameParts.CountExceeds(2)) return Pelvazo.Query.QueryParts.UniqueNameHelper.JoinUniqueNameParts(nameParts.Take(2));
				if (nameParts.CountExceeds(1)) return nameParts.First();
				return null;
			}
		}

		public override MissingMemberType NodeType => MissingMemberType.Level;

		protected override IUniqueNameCubeObject GetCubeObject(ICubeDefinition cubeDef, string mappedUniqueName)
			=> cubeDef.GetLevel(mappedUniqueName);

		public override SchemaRemapNode MergeWith(SchemaRemapNode other)
		{
			// The cast runs only when this node's own name is null, and other must then be a
			// LevelNode.
			_hierarchyUniqueName = _hierarchyUniqueName ?? ((LevelNode)other)._hierarchyUniqueName;
			return base.MergeWith(other);
		}

		#region Properties for serializing

		[ForXmlSerializationOnly]
		public LevelNode() { }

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
