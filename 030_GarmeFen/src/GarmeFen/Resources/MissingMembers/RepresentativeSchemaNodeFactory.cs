/*
 * Visitor that turns each kind of remappable schema object into the matching SchemaRemapNode
 * subclass. It copies the object's identifying names together with its caption, description and
 * usage. A schema object dispatched through it comes back as the node that stands for it in a
 * remap tree. Member names that begin with [Measures] become measure nodes rather than member
 * nodes. Dimension attributes keep their drill-through flag so the resulting node picks the right
 * cube lookup.
 */
using JetBrains.Annotations;
using Pelvazo.Query.SchemaRemapping;
using System;
using SensitiveAttribute = Pelvazo.Attributes.SensitiveAttribute;
using ForXmlSerializationOnlyAttribute = Pelvazo.Attributes.ForXmlSerializationOnlyAttribute;
using NotNullAttribute = Pelvazo.Attributes.NotNullAttribute;
using CanBeNullAttribute = Pelvazo.Attributes.CanBeNullAttribute;


namespace GarmeFen.Resources.MissingMembers
{
    public class RepresentativeSchemaNodeFactory :
        IRemappableSchemaObjectVisitor<SchemaRemapNode>
    {
        /// <summary>
        /// Identified by MeasureGroupName instead of a unique name.
        /// </summary>
        public SchemaRemapNode MeasureGroup(IRemappableMeasureGroup schemaObject)
        {
            return new MeasureGroupNode(schemaObject.MeasureGroupName, schemaObject.Caption,
                schemaObject.Description, schemaObject.Usage);
        }

        public SchemaRemapNode Measure(IRemappableUniqueNameObject schemaObject)
        {
            return new MeasureNode(schemaObject.UniqueName, schemaObject.Caption,
                schemaObject.Description, schemaObject.Usage);
        }


        public SchemaRemapNode Dimension(IRemappableUniqueNameObject schemaObject)
        {
            return new DimensionNode(schemaObject.UniqueName, schemaObject.Caption,
                schemaObject.Description, schemaObject.Usage);
        }

        public SchemaRemapNode Hierarchy(IRemappableHierarchy schemaObject)
        {
            // Keeps the owning dimension's unique name alongside the hierarchy's own.
            return new HierarchyNode(schemaObject.UniqueName, schemaObject.DimensionUniqueName,
                schemaObject.Caption, schemaObject.Description, schemaObject.Usage);
        }

        /// <summary>
        /// Passing IsDrillThroughColumn makes the node look itself up as a key attribute instead of
        /// a hierarchy.
        /// </summary>
        public SchemaRemapNode DimensionAttribute(IRemappableDimensionAttribute schemaObject)
        {
            return new DimensionAttributeNode(schemaObject.UniqueName,
                schemaObject.DimensionUniqueName,
                schemaObject.Caption, schemaObject.Description, schemaObject.Usage,
                schemaObject.IsDrillThroughColumn);
        }

        public SchemaRemapNode Level(IRemappableHierarchyObject schemaObject)
        {
            // Levels, named sets and members all record the unique name of the hierarchy they
            // belong to.
            return new LevelNode(schemaObject.UniqueName, schemaObject.HierarchyUniqueName,
                schemaObject.Caption, schemaObject.Description, schemaObject.Usage);
        }

        public SchemaRemapNode NamedSet(IRemappableHierarchyObject schemaObject)
        {
            return new NamedSetNode(schemaObject.UniqueName, schemaObject.HierarchyUniqueName,
                schemaObject.Caption, schemaObject.Description, schemaObject.Usage);
        }

        /// <summary>
        /// Uses an ordinal, case-sensitive prefix test. For example, [Measures].[Sales] becomes a
        /// MeasureNode, while [measures].[Sales] or [Product].[Color].&amp;[Red] become
        /// MemberNodes.
        /// </summary>
        public SchemaRemapNode Member(IRemappableHierarchyObject schemaObject)
        {
            if(schemaObject.UniqueName.StartsWith("[Measures]", StringComparison.Ordinal))
                return Measure(schemaObject);
            
            return new MemberNode(schemaObject.UniqueName, schemaObject.HierarchyUniqueName,
                                  schemaObject.Caption, schemaObject.Description,
                                  schemaObject.Usage);
        }

        /// <summary>
        /// Identified by the owning level's unique name together with the property name.
        /// </summary>
        public SchemaRemapNode MemberProperty(IRemappableMemberProperty schemaObject)
        {
            return new MemberPropertyNode(schemaObject.LevelUniqueName, schemaObject.PropertyName,
                schemaObject.Caption, schemaObject.Description, schemaObject.Usage);
        }
    }
}
