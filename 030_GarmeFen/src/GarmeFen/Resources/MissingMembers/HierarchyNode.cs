/*
 * Models a cube hierarchy in the missing-member remapping tree, keyed by its unique name with an
 * optional dimension name. CubeParent yields a DimensionNode built from the stored or derived
 * dimension name, and CompareTo places a hierarchy after a dimension that has the same unique
 * name.
 */
using System;
using System.Diagnostics;
using Pelvazo.Attributes;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.MissingMembers
{
	[Serializable]
	[DebuggerDisplay("Hierarchy: {UniqueName}")]
	public class HierarchyNode : UniqueNameNode
	{
		private string _dimensionUniqueName;

		public HierarchyNode(
			[NotNull] string uniqueName,
			[CanBeNull] string dimensionUniqueName,
			[CanBeNull] string caption = null,
			[CanBeNull] string description = null,
			SchemaObjectUsages usage = SchemaObjectUsages.None
			)
			: base(uniqueName, caption, description, usage)
		{
			_dimensionUniqueName = dimensionUniqueName;
		}

		public override SchemaRemapNode CubeParent
		{
			get
			{
				// The NullIfEmpty result of the stored name wins; only when it is null is a name
				// derived from UniqueName used, and a result failing IsNotEmpty means no parent.
				string dimUniqueName = _dimensionUniqueName.NullIfEmpty() ?? ParsedDimensionUniqueName;
				if (!dimUniqueName.IsNotEmpty()) return null;
				return new DimensionNode(dimUniqueName);
			}
		}

		private string ParsedDimensionUniqueName => Pelvazo.Query.QueryParts.UniqueNameHelper.GuessDimensionFromHierarchyUniqueName(UniqueName);

		protected override RemappedUniqueNames RemapUniqueNames(string oldUniqueNamePrefix, string newUniqueNamePrefix, string newHierarchy)
		{
			RemappedUniqueNames names = base.RemapUniqueNames(oldUniqueNamePrefix, newUniqueNamePrefix, newHierarchy);
			// For a hierarchy, its own remapped unique name also serves as its hierarchy unique
			// name; only UniqueName is carried over from the base result.
			return new RemappedUniqueNames { UniqueName = names.UniqueName, HierarchyUniqueName = names.UniqueName };
		}

		protected override IUniqueNameCubeObject GetCubeObject(ICubeDefinition cubeDef, string mappedUniqueName)
			=> cubeDef.GetHierarchy(mappedUniqueName);

		public override MissingMemberType NodeType => MissingMemberType.Hierarchy;

		public override int CompareTo(SchemaRemapNode other)
		{
			if (other is DimensionNode otherDimNode && HasSameUniqueName(otherDimNode)) return 1;
			return base.CompareTo(other);
		}

		public override SchemaRemapNode MergeWith(SchemaRemapNode other)
		{
			// Only null is tested, so an empty stored name is kept. The cast runs only in the null
			// case, and other must then be a HierarchyNode.
			if (_dimensionUniqueName == null)
				_dimensionUniqueName = ((HierarchyNode)other)._dimensionUniqueName;

			return base.MergeWith(other);
		}

		#region Properties for serializing

		[ForXmlSerializationOnly]
		public HierarchyNode() { }

		public string DimensionUniqueName
		{
			[ForXmlSerializationOnly]
			get { return _dimensionUniqueName; }
			[ForXmlSerializationOnly]
			set { _dimensionUniqueName = value; }
		}

		#endregion
	}
}
