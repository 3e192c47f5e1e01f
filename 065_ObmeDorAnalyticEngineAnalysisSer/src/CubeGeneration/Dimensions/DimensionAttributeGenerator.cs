/*
 * Converts one model dimension attribute into a server dimension attribute. Generate works out the
 * usage and the list of related attributes and reads the hierarchy flags. It then hands everything
 * to CreateAttribute, which adds sanitized ids and names, the key, name and value columns, the
 * ordering and the translations. The dimension's whole attribute list is passed in so that
 * relationships can be found by scanning it, which means one pass over the list per attribute
 * generated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using Pelvazo.Utilities;
using Pelvazo.Primitives;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;

using CubeModel = ObmeDor.CubeModel;
using AttributeDisplayType = ObmeDor.CubeModel.AttributeDisplayType;

internal class DimensionAttributeGenerator : IDimensionAttributeGenerator
{
    private readonly IColumnGenerator columnGenerator;
    private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;

    private readonly IAttributeTranslationGenerator attributeTranslationGenerator;
    private readonly IAttributeRelationshipGenerator relationshipGenerator;

    public DimensionAttributeGenerator(IColumnGenerator columnGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
        IAttributeTranslationGenerator attributeTranslationGenerator, IAttributeRelationshipGenerator relationshipGenerator)
    {
        this.columnGenerator = columnGenerator;
        this.identifiersGenerator = identifiersGenerator;
        this.attributeTranslationGenerator = attributeTranslationGenerator;
        this.relationshipGenerator = relationshipGenerator;
    }

    public DimensionAttribute Generate(CubeModel.DimensionAttribute attribute,
        IReadOnlyList<CubeModel.DimensionAttribute> allAttributes)
    {
        // A DimensionKey display type marks the attribute as the parent side of a self
        // relationship. This flag decides both its usage and which kind of key columns it gets.
        var foreignKeyInSelfRelationship = attribute.AttributeDisplayType == AttributeDisplayType.DimensionKey;
        var usage = GenerateUsage(attribute, foreignKeyInSelfRelationship);
        var attributeRelationships = GenerateAttributeRelationships(attribute, allAttributes);
        return CreateAttribute(attribute, usage, IsAttributeHierarchyEnabled(attribute),
            IsAttributeHierarchyVisible(attribute),
            IsAttributeHierarchyOrdered(attribute), attributeRelationships);
    }


    private DimensionAttribute CreateAttribute(CubeModel.DimensionAttribute attribute, DimensionAttributeUsage usage,
        bool hierarchyEnabled, bool hierarchyVisible,
        bool hierarchyOrdered, AttributeRelationship[] attributeRelationships)
    {
        // The flag is recomputed from the same attribute in the same way, so it always matches the
        // one Generate used to pick the usage.
        var foreignKeyInSelfRelationship = attribute.AttributeDisplayType == AttributeDisplayType.DimensionKey;
        // When an order-by attribute is set, ordering refers to that attribute's key or name.
        // Otherwise it refers to this attribute's own key or name.
        return new DimensionAttribute
        {
            Id = identifiersGenerator.SanitizeDimensionAttributeId(attribute.Id),
            Name = identifiersGenerator.SanitizeDimensionAttributeName(attribute.Name),
            Description = attribute.Description?.DefaultValue,
            Usage = usage,
            AttributeHierarchyEnabled = hierarchyEnabled,
            AttributeHierarchyVisible = hierarchyVisible,
            AttributeHierarchyOrdered = hierarchyOrdered,
            KeyColumns = GenerateKeyColumns(attribute, foreignKeyInSelfRelationship),
            NameColumn = attribute.NameColumn == null
                ? null
                : columnGenerator.GenerateNameColumn(attribute.NameColumn),
            AttributeRelationships = attributeRelationships,
            AttributeType = attribute.AttributeType,
            OrderBy = attribute.OrderByAttribute == (TypedString)null
                ? GetOrderBy(attribute.OrderBy)
                : GetOrderByForAttribute(attribute.OrderBy),
            OrderByAttributeId = attribute.OrderByAttribute.Safe(identifiersGenerator.SanitizeDimensionAttributeId),
            ValueColumn = attribute.ValueColumn.Safe(c => columnGenerator.GenerateValueColumn(c)),
            Translations = attributeTranslationGenerator.GenerateTranslations(attribute.Caption, null,
                attribute.Description)
        };
    }


    /// <summary>
    /// Only the Disabled display type turns the attribute hierarchy off. Every other type,
    /// Translated included, leaves it enabled, though possibly hidden.
    /// </summary>
    private static bool IsAttributeHierarchyEnabled(CubeModel.DimensionAttribute analytics)
    {
        return analytics.AttributeDisplayType != AttributeDisplayType.Disabled;
    }

    private static bool IsAttributeHierarchyVisible(CubeModel.DimensionAttribute analytics)
    {
        // Regular, Calculated and DimensionKey show their hierarchy, while Disabled, Translated
        // and any other value hide it. A Translated attribute is therefore enabled but not
        // visible.
        return analytics.AttributeDisplayType switch
        {
            AttributeDisplayType.Regular => true,
            AttributeDisplayType.Calculated => true,
            AttributeDisplayType.DimensionKey => true,
            AttributeDisplayType.Disabled => false,
            AttributeDisplayType.Translated => false,
            _ => false
        };
    }

    private static bool IsAttributeHierarchyOrdered(CubeModel.DimensionAttribute attribute)
    {
        return attribute.IsHierarchyOrdered;
    }

    /// <summary>
    /// Used when no order-by attribute is set. Any value other than Key or Name throws
    /// ArgumentOutOfRangeException, and the same holds in GetOrderByForAttribute.
    /// </summary>
    private static OrderBy GetOrderBy(CubeModel.OrderBy orderBy)
    {
        return orderBy switch
        {
            CubeModel.OrderBy.Key => OrderBy.Key,
            CubeModel.OrderBy.Name => OrderBy.Name,
            _ => throw new ArgumentOutOfRangeException(nameof(orderBy), orderBy, null)
        };
    }

    private static OrderBy GetOrderByForAttribute(CubeModel.OrderBy orderBy)
    {
        return orderBy switch
        {
            CubeModel.OrderBy.Key => OrderBy.AttributeKey,
            CubeModel.OrderBy.Name => OrderBy.AttributeName,
            _ => throw new ArgumentOutOfRangeException(nameof(orderBy), orderBy, null)
        };
    }

    private AttributeRelationship[] GenerateAttributeRelationships(CubeModel.DimensionAttribute attribute,
        IReadOnlyList<CubeModel.DimensionAttribute> allAttributes)
    {
        var propertyRelationshipColumns = GetPropertyRelationshipColumns(attribute, allAttributes).ToList();
        // Returns null rather than an empty array when nothing relates to the attribute. Entries
        // are sorted by sanitized attribute id, so their order does not depend on the input list.
        return propertyRelationshipColumns.Any()
            ? propertyRelationshipColumns.Select(c => relationshipGenerator.Generate(c)).OrderBy(r => r.AttributeId)
                .ToArray()
            : null;
    }

    private static IEnumerable<CubeModel.DimensionAttribute> GetPropertyRelationshipColumns(
        CubeModel.DimensionAttribute attribute, IReadOnlyList<CubeModel.DimensionAttribute> allAttributes)
    {
        return allAttributes.Where(a => IsPropertyOf(attribute, a));
    }

    private static bool IsPropertyOf(CubeModel.DimensionAttribute mainAttribute,
        CubeModel.DimensionAttribute childAttribute)
    {
        // A child is related when its PropertyOf names the main attribute's id, or when the main
        // attribute is the key and the child names no parent. Example: with key K, A having no
        // PropertyOf and B having PropertyOf A, K gets A, A gets B, and B gets null.
        return childAttribute.PropertyOf.Safe(p => p.Equals(mainAttribute.Id))
               || IsImplicitlyRelatedToKeyAttribute(mainAttribute, childAttribute);
    }

    private static bool IsImplicitlyRelatedToKeyAttribute(CubeModel.DimensionAttribute mainAttribute,
        CubeModel.DimensionAttribute childAttribute)
    {
        // The main attribute is excluded as its own child, so a key attribute with no PropertyOf
        // does not relate to itself.
        return mainAttribute.IsKey
               && childAttribute.PropertyOf == (TypedString)null
               && childAttribute != mainAttribute;
    }

    private static DimensionAttributeUsage GenerateUsage(CubeModel.DimensionAttribute attribute,
        bool foreignKeyInSelfRelationship)
    {
        // The key test comes first, so an attribute that is both key and DimensionKey gets Key
        // usage. GenerateKeyColumns still gives it parent-child columns.
        if (attribute.IsKey)
            return DimensionAttributeUsage.Key;
        return foreignKeyInSelfRelationship
            ? DimensionAttributeUsage.Parent
            : DimensionAttributeUsage.Regular;
    }

    /// <summary>
    /// Each model key column becomes one data item, in the same order. It is built as a
    /// parent-child column for a DimensionKey attribute and as a plain key column otherwise.
    /// </summary>
    private DataItem[] GenerateKeyColumns(CubeModel.DimensionAttribute attribute, bool foreignKeyInSelfRelationship)
    {
        return attribute.KeyColumns.Select(c =>
            foreignKeyInSelfRelationship
                ? columnGenerator.GenerateParentChildColumn(c)
                : columnGenerator.GenerateKeyColumn(c)).ToArray();
    }
}
