/*
 * Missing-member node for a whole dimension, with no cube parent of its own. For ordering and
 * parentage, a hierarchy with the same unique name counts as its child: it sorts after the
 * dimension and is reported as a child, along with nodes whose CubeParent equals this dimension.
 * Both cube lookups resolve through GetDimension.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Utilities;
using System;
using SerializableAttribute = System.SerializableAttribute;
using SensitiveAttribute = Pelvazo.Attributes.SensitiveAttribute;
using ForXmlSerializationOnlyAttribute = Pelvazo.Attributes.ForXmlSerializationOnlyAttribute;
using NotNullAttribute = Pelvazo.Attributes.NotNullAttribute;
using CanBeNullAttribute = Pelvazo.Attributes.CanBeNullAttribute;


namespace GarmeFen.Resources.MissingMembers
{
    [Serializable]
    [DebuggerDisplay("Dimension: {UniqueName}")]
    public class DimensionNode : UniqueNameNode
    {
        public DimensionNode([NotNull] string uniqueName, [CanBeNull] string caption = null, [CanBeNull] string description = null, SchemaObjectUsages usage = SchemaObjectUsages.None) : base(uniqueName, caption, description, usage)
        {
        }

        [ForXmlSerializationOnly]
        public DimensionNode()
        {
        }

        public override SchemaRemapNode CubeParent => null;

        public override MissingMemberType NodeType => MissingMemberType.Dimension;

        /// <summary>
        /// Returns -1 (dimension first) when other is a hierarchy sharing its unique name, e.g.
        /// dimension [Product] against hierarchy [Product]. Every other pair uses the base
        /// ordering.
        /// </summary>
        public override int CompareTo(SchemaRemapNode other)
        {
            if(IsHierarchyWithSameUniqueName(other)) return -1;
            return base.CompareTo(other);
        }

        public override bool IsParentOf(SchemaRemapNode other)
        {
            // Tests direct cube parentage first, then the same-name hierarchy case, then the base
            // rule.
            return Equals(other.CubeParent) || IsHierarchyWithSameUniqueName(other) ||
                   base.IsParentOf(other);
        }

        private bool IsHierarchyWithSameUniqueName(SchemaRemapNode other)
        {
            return other.IfIs<HierarchyNode>(h => HasSameUniqueName(h));
        }

        protected override IUniqueNameCubeObject GetCubeObject(ICubeDefinition cubeDef, string mappedUniqueName)
        {
            return cubeDef.GetDimension(mappedUniqueName);
        }

        /// <summary>
        /// False exactly when GetDimension returns null for the given name, which may be the
        /// original or a mapped one.
        /// </summary>
        protected override bool ExistsInCube(ICubeDefinition cubeDef, string uniqueName)
        {
            return cubeDef.GetDimension(uniqueName) != null;
        }
    }
}
