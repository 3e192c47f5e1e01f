using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Pelvazo.Attributes;
using NotNullAttribute = Pelvazo.Attributes.NotNullAttribute;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Text;

namespace GarmeFen.Resources.MissingMembers
{
	/// <summary>
	/// Represents a tree node that is used in schema remapping UI.
	/// </summary>
	[Serializable]
	public abstract class SchemaRemapNode : IBiTreeNode<SchemaRemapNode, SchemaRemapNode>, IComparable<SchemaRemapNode>
	{
		private string _knownCaption;
		private string _knownDescription;
		private SchemaObjectUsages _usage;
		private string bic;
		private string bid;

		/// <summary>
		/// XmlSerializer skips get-only properties, so Id is not written to XML. A deserialized
		/// node gets a new GUID from this initializer.
		/// </summary>
		private readonly Guid _id = Guid.NewGuid();
		/// <summary>
		/// A HashSet keeps no order, so Children and the serialized Children list come out in no
		/// defined order. Adding a node that is already present is a no-op.
		/// </summary>
		private readonly HashSet<SchemaRemapNode> _children = new HashSet<SchemaRemapNode>();

		
		/// <summary>
		/// Creates a new instance of the class. Eventual parent-child relationship must be set up deliberately after this call.
		/// </summary>
		protected SchemaRemapNode(string knownCaption, string knownDescription, SchemaObjectUsages usage)
		{
			_knownCaption = knownCaption;
			_knownDescription = knownDescription;
			_usage = usage;
		}

		/// <summary>
		/// A GUID uniquely identifying the instanced of this node. Note that this node may be updated in-place when the remapping mode changes.
		/// </summary>
		public Guid Id => _id;

		/// <summary>
		/// Parent of this node, or <see langword="null"/> if this node has no parent.
		/// </summary>
		[XmlIgnore]
		public SchemaRemapNode Parent { get; set; }

		/// <summary>
		/// Children of the node in the tree.
		/// </summary>
		public IEnumerable<SchemaRemapNode> Children => _children;

		/// <summary>
		/// Prunes the tree by removing all childless nodes for which the <paramref name="removePredicate"/> returns <see langword="true"/>.
		/// </summary>
		/// <param name="removePredicate">Returns <see langword="true"/> for nodes that should be removed from the tree.</param>
		public void Prune(Func<SchemaRemapNode, bool> removePredicate)
		{
			foreach (var c in this.Children)
				c.Prune(removePredicate);

			// Children are pruned before this check, so a node whose children were all removed is
			// now childless and can be removed in the same pass. The node on which Prune is called
			// is never removed itself. Removed nodes keep their Parent reference.
			_children.RemoveAll(child => child.Children.None() && removePredicate(child));
		}

		/// <summary>
		/// A known caption of this schema object being remapped. Note that this will not always be the caption of the schema object that actually exists, as remapping may alter this scheme object's unique name so that it corresponds to a completely different schema object.
		/// </summary>
		public virtual string OriginalCaption => _knownCaption.NullIfEmpty();

		/// <summary>
		/// A known description of this schema object being remapped. Note that this will not always be the description of the schema object that actually exists, as remapping may alter this scheme object's unique name so that it corresponds to a completely different schema object.
		/// </summary>
		public virtual string OriginalDescription => _knownDescription;

		/// <summary>
		/// If this schema object has been remapped, its caption as defined in the cube. Otherwise <see langword="null"/>.
		/// </summary>
		public string MappedCaption
		{
			get { return bic; }
			[ForXmlSerializationOnly]
			set { bic = value; }
		}


		/// <summary>
		/// If this schema object has been remapped, its description as defined in the cube. Otherwise <see langword="null"/>.
		/// </summary>
		public string MappedDescription
		{
			get { return bid; }
			[ForXmlSerializationOnly]
			set { bid = value; }
		}

		/// <summary>
		/// Usage of this schema object in the scenario served by this instance.
		/// </summary>
		public SchemaObjectUsages Usage => _usage;

		/// <summary>
		/// Adds <paramref name="node"/> to this node as a child.
		/// </summary>
		public void Add(SchemaRemapNode node)
		{
			// The node is not removed from a previous parent's children, and Parent is reassigned
			// even when the set already held the node.
			_children.Add(node);
			node.Parent = this;
		}

		/// <summary>
		/// Compares this instance to <paramref name="other"/>.
		/// Nodes are compared by their comparison strings (ordinal); <paramref name="other"/> must not be null.
		/// </summary>
		public virtual int CompareTo(SchemaRemapNode other)
		{
			// Ordinal comparison gives an order that does not depend on culture. A null other
			// throws a NullReferenceException.
			return string.Compare(ComparisonString, other.ComparisonString, StringComparison.Ordinal);
		}

		/// <summary>
		/// Checks whether <paramref name="other"/> is a parent node of this instance (<paramref name="other"/> is an aggregation of this instance).
		/// </summary>
		public virtual bool IsParentOf(SchemaRemapNode other)
		{
			// The appended '.' keeps "X" from matching "XY" or "X" itself, while "X.Y" and "X.Y.Z"
			// both match. So this holds for any descendant, not only a direct child.
			return other.ComparisonString.StartsWith(ComparisonString + '.', StringComparison.Ordinal);
		}


		/// <summary>
		/// Returns <see langword="true"/> if the original schema object is in the cube. Otherwise returns <see langword="false"/>.
		/// </summary>
		public abstract bool OriginalExistsInCube([NotNull] ICubeDefinition cubeDef);


		/// <summary>
		/// Returns <see langword="true"/> if the mapped schema object is in the cube. Otherwise returns <see langword="false"/>.
		/// </summary>
		public abstract bool MappedExistsInCube([NotNull] ICubeDefinition cubeDef);

		/// <summary>
		/// The parent of this node within the cube's tree.
		/// </summary>
		public abstract SchemaRemapNode CubeParent { get; }

		/// <summary>
		/// The type of a schema object represented by this instance.
		/// </summary>
		public abstract MissingMemberType NodeType { get; }

		/// <summary>
		/// An unique representation of this instance used to compare instances.
		/// </summary>
		protected abstract string ComparisonString { get; }

		/// <summary>
		/// Indicates that the schema object represented by this instance has been remapped.
		/// </summary>
		public abstract bool IsMapped { get; }

		/// <summary>
		/// Changes the level value of this node's member property. This is usually only valid for for over <see cref="MissingMemberType.MemberProperty"/> node types; 
		/// </summary>
		public virtual IReadOnlyList<SchemaRemapNode> SetMemberProperty(string newLevelUniqueName, string newMemberPropertyName,
			[NotNull] ICubeDefinition cubeDef)
		{
			// The base version changes nothing and returns a new empty list, meaning no nodes were
			// affected.
			return new List<SchemaRemapNode>();
		}

		/// <summary>
		/// Changes measure group name of this node. This is usually only valid for measure nodes; 
		/// </summary>
		public virtual IReadOnlyList<SchemaRemapNode> SetMeasureGroup(string newMeasureGroupName,
			[NotNull] ICubeDefinition cubeDef)
		{
			// The base version changes nothing and returns a new empty list.
			return new List<SchemaRemapNode>();
		}

		/// <summary>
		/// Changes unique name of this node. This is usually only valid for hierarchy, level and member nodes; 
		/// </summary>
		public virtual IReadOnlyList<SchemaRemapNode> SetUniqueName(string newUniqueName, string newHierarchy,
			[NotNull] ICubeDefinition cubeDef)
		{
			// The base version changes nothing and returns a new empty list.
			return new List<SchemaRemapNode>();
		}

		/// <summary>
		/// Maps this this node and all of its children by a remapping rule for one unique name prefix onto another. This is usually only valid for hierarchy, level and member nodes; 
		/// </summary>
		public virtual IReadOnlyList<SchemaRemapNode> RemapUniqueName(string oldUniqueNamePrefix, string newUniqueNamePrefix,
			[NotNull] string newHierarchy, [NotNull] ICubeDefinition cubeDef)
		{
			// The base version changes nothing and returns a new empty list.
			return new List<SchemaRemapNode>();
		}

		/// <summary>
		/// Clears mapping for all descendants and returns a list of all the removed explicit mappings.
		/// </summary>
		protected IReadOnlyList<SchemaRemapNode> ClearChildMappings()
		{
			// Only direct children are asked here. Clearing deeper levels depends on each
			// ClearImplicitMapping override. The lists they return are flattened into one list.
			return this.Children.SelectMany(c => c.ClearImplicitMapping()).ToList();
		}

		/// <summary>
		/// Sets <see cref="MappedCaption"/> and <see cref="MappedDescription"/> from <paramref name="cubeObject"/>, or clears them if it is <see langword="null"/>.
		/// </summary>
		protected void UpdateMappedCaptionAndDescription(ICubeObject cubeObject)
		{
			// A null cube object clears both values, so the node reads as not mapped to any cube
			// object.
			if (cubeObject == null)
			{
				MappedCaption = null;
				MappedDescription = null;
				return;
			}
			MappedCaption = cubeObject.Caption;
			MappedDescription = cubeObject.Description;
		}


		/// <summary>
		/// If this schema object is explicitly mapped to something else, removes this explicit mapping - the schema object is then considered 'not existing' again.
		/// See also <see cref="ClearImplicitMapping"/>.
		/// </summary>
		/// <returns>A list of removed explicit mappings.</returns>
		public abstract IReadOnlyList<SchemaRemapNode> ClearMapping();

		/// <summary>
		/// Overridden in derived classes the same way as <see cref="ClearMapping"/>, but does the same thing for a node which has been mapped up the ancestor tree.
		/// </summary>
		protected abstract IReadOnlyList<SchemaRemapNode> ClearImplicitMapping();

		/// <summary>
		/// Applies the mapping of this node to a schema object. Note that some nodes within the tree may alter the schema object's true location within the cube's tree.
		/// </summary>
		/// <param name="schemaObject">A schema object to be remapped by this node (usually the object by which this node is missing).</param>
		/// <param name="cubeDef">A cube definition of the cube in which the schema object lives.</param>
		/// <returns>True if the schema object was remapped, false otherwise.</returns>
		public abstract bool ApplyMappingTo([NotNull] IRemappableSchemaObject schemaObject, [NotNull] ICubeDefinition cubeDef);

		/// <summary>
		/// Applies the removal of this node to just one schema object (not recursively).
		/// </summary>
		public abstract bool ApplyRemoveTo([NotNull] IRemappableSchemaObject schemaObject);

		
		/// <summary>
		/// Creates an empty instance for XML deserialization.
		/// </summary>
		[ForXmlSerializationOnly]
		protected SchemaRemapNode()
		{
		}

		/// <summary>
		/// The caption of this object registered in the serialized remap file.
		/// </summary>
		public string KnownCaption
		{
			[ForXmlSerializationOnly]
			get { return _knownCaption; }
			[ForXmlSerializationOnly]
			set { _knownCaption = value; }
		}

		/// <summary>
		/// The description of this object registered in the serialized remap file.
		/// </summary>
		public string KnownDescription
		{
			[ForXmlSerializationOnly]
			get { return _knownDescription; }
			[ForXmlSerializationOnly]
			set { _knownDescription = value; }
		}
		
		/// <summary>
		/// See <see cref="Children"/>
		/// </summary>
		[XmlElement("Children")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SerializableUnknownTypeList<SchemaRemapNode> SerializedChildren
		{
			[ForXmlSerializationOnly]
			get { return new SerializableUnknownTypeList<SchemaRemapNode>(this.Children); }
			[ForXmlSerializationOnly]
			set
			{
				// Clearing first makes the setter replace the children instead of appending to
				// them.
				this._children.Clear();
				if (value != null)
					this._children.AddRange(value);
				// Parent is XmlIgnore, so this is the only place where parent links are rebuilt
				// after deserialization. A null list leaves the node with no children.
				this._children.ForEach(child => child.Parent = this);
			}
		}

		/// <summary>
		/// See <see cref="Usage"/>
		/// </summary>
		[XmlElement("Usage")]
		public SchemaObjectUsages SerializedUsage
		{
			[ForXmlSerializationOnly]
			get { return this._usage; }
			[ForXmlSerializationOnly]
			set { this._usage = value; }
		}

		/// <summary>
		/// Merges <paramref name="other"/> into this node: usages are combined and missing caption and description are taken from <paramref name="other"/>.
		/// </summary>
		public virtual SchemaRemapNode MergeWith(SchemaRemapNode other)
		{
			// The two usages are combined bitwise, so this node keeps every usage either node had.
			this._usage |= other._usage;

			// Only a null value is filled in from other. An empty caption here is kept, even
			// though OriginalCaption reports it as null.
			this._knownCaption = this._knownCaption ?? other._knownCaption;
			this._knownDescription = this._knownDescription ?? other._knownDescription;
			return this;
		}

		/// <summary>
		/// Removes <paramref name="usage"/> from the known usages of this node.
		/// </summary>
		public void RemoveUsage(SchemaObjectUsages usage)
		{
			// Only the bits in usage are cleared and other bits stay set. The node stays in the
			// tree even if no usage remains.
			this._usage &= ~usage;
		}
	}
}
