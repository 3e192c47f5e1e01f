/*
 * Missing-member node for a dimension attribute. It reuses HierarchyNode except for how it locates
 * itself in a cube. The drill-through flag given to the constructor picks the lookup: plain
 * attributes resolve as hierarchies, and drill-through columns resolve as key attributes.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using System;
using SerializableAttribute = System.SerializableAttribute;
using SensitiveAttribute = Pelvazo.Attributes.SensitiveAttribute;
using ForXmlSerializationOnlyAttribute = Pelvazo.Attributes.ForXmlSerializationOnlyAttribute;
using NotNullAttribute = Pelvazo.Attributes.NotNullAttribute;
using CanBeNullAttribute = Pelvazo.Attributes.CanBeNullAttribute;


namespace GarmeFen.Resources.MissingMembers
{
    [Serializable]
    [DebuggerDisplay("Dimension Attribute: {UniqueName}")]
    public class DimensionAttributeNode : HierarchyNode
    {
        /// <summary>
        /// Set only by the main constructor. The parameterless constructor leaves it false, which
        /// selects the hierarchy lookup.
        /// </summary>
        private readonly bool _isDrillThroughColumn;

        public DimensionAttributeNode([NotNull] string uniqueName, [CanBeNull] string dimensionUniqueName, [CanBeNull] string caption = null, [CanBeNull] string description = null, SchemaObjectUsages usage = SchemaObjectUsages.None, bool isDrillThroughColumn = false) : base(uniqueName, dimensionUniqueName, caption, description, usage)
        {
            _isDrillThroughColumn = isDrillThroughColumn;
        }

        [ForXmlSerializationOnly]
        public DimensionAttributeNode()
        {
        }

        protected override IUniqueNameCubeObject GetCubeObject(ICubeDefinition cubeDef, string mappedUniqueName)
        {
            // The mapped name is used, so the lookup targets the object's remapped identity in the
            // given cube.
            return !_isDrillThroughColumn ? cubeDef.GetHierarchy(mappedUniqueName) : cubeDef.GetKeyAttribute(mappedUniqueName);
        }

        public override MissingMemberType NodeType => MissingMemberType.DimensionAttribute;
    }
}
