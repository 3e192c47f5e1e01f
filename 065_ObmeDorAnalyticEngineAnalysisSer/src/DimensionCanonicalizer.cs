/*
 * Brings a dimension's XML into comparison form before the base class's generic sort. It first
 * fixes the order of repeated children: annotations whose name contains "microsoft" are removed,
 * and attributes, hierarchies, annotations and translations are sorted by their ID, Name or
 * Language child. It then drops descriptions and translations at the dimension, attribute,
 * relationship, hierarchy and level levels. It also removes settings that hold the values
 * RemoveDefaultValues treats as defaults, and removes an empty Hierarchies collection. As a
 * result, two dimensions that differ only in these respects serialize to the same text.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

using System.Linq;
using System.Xml.Linq;
using Pelvazo.Collections;
using Pelvazo.Text.Xml;

internal class DimensionCanonicalizer : CubeObjectCanonicalizer, IDimensionCanonicalizer
{
    protected override void PutElementInComparisonForm(XElement element)
    {
        PutDimensionInComparisonForm(element);
    }

    private static void PutDimensionInComparisonForm(XElement dimension)
    {
        // Ordering runs before removal. Sorting by ID gives repeated same-named siblings a fixed
        // order, which the base class's stable sort by element name then preserves.
        PutDimensionInCanonicalForm(dimension);
        RemoveDescriptionsAndTranslationsFromDimension(dimension);
        RemoveDefaultValues(dimension);
        RemoveEmptyCollections(dimension);
    }

    private static void RemoveDescriptionsAndTranslationsFromDimension(XElement dimension)
    {
        RemoveDescription(dimension);
        RemoveTranslations(dimension);
        
        var attributes = dimension.GetAttributes();
        foreach (var attribute in attributes)
        {
            RemoveDescription(attribute);
            // Unlike the other objects, an attribute keeps its Translation entries and loses only
            // each entry's Caption. Any other translated content therefore still counts toward
            // change detection.
            RemoveTranslationValues(attribute);

            var relationships = attribute.GetAttributeRelationships();
            foreach (var relationship in relationships)
            {
                RemoveTranslations(relationship);
            }
        }

        var hierarchies = dimension.GetHierarchies();
        foreach (var hierarchy in hierarchies)
        {
            RemoveDescription(hierarchy);
            RemoveTranslations(hierarchy);

            var levels = hierarchy.GetLevels();
            foreach (var level in levels)
            {
                RemoveDescription(level);
                RemoveTranslations(level);
            }
        }
    }

    private static void RemoveTranslationValues(XElement dimensionAttribute)
    {
        var translations = dimensionAttribute.GetTranslations();
        foreach (var translation in translations)
        {
            var caption = translation.GetElement("Caption");
            caption?.Remove();
        }

        // Remove translations if empty.
        if (dimensionAttribute.GetTranslations().None())
        {
            // This drops a Translations wrapper that has no entries, so an attribute with an empty
            // collection and one without the collection compare equal.
            RemoveTranslations(dimensionAttribute);
        }
    }

    private static void RemoveDefaultValues(XElement dimension)
    {
        var attributes = dimension.GetAttributes();
        foreach (var attribute in attributes)
        {
            var attributeHierarchyVisibleVal = attribute.GetElement("AttributeHierarchyVisible");
            // The value is compared as the exact text "true". For example, "false" is kept and so
            // still registers as a difference from an attribute that omits the element.
            if (attributeHierarchyVisibleVal != null && attributeHierarchyVisibleVal.Value == "true")
            {
                attributeHierarchyVisibleVal.Remove();
            }

            var attributeHierarchyEnabledVal = attribute.GetElement("AttributeHierarchyEnabled");
            if (attributeHierarchyEnabledVal != null && attributeHierarchyEnabledVal.Value == "true")
            {
                attributeHierarchyEnabledVal.Remove();
            }

            var attributeHierarchyOrderedVal = attribute.GetElement("AttributeHierarchyOrdered");
            if (attributeHierarchyOrderedVal != null && attributeHierarchyOrderedVal.Value == "true")
            {
                attributeHierarchyOrderedVal.Remove();
            }

            var usageVal = attribute.GetElement("Usage");
            if (usageVal != null && usageVal.Value == "Regular")
            {
                usageVal.Remove();
            }

            var relationships = attribute.GetAttributeRelationships();
            foreach (var relationship in relationships)
            {
                var relationshipTypeVal = relationship.GetElement("RelationshipType");
                // An attribute relationship whose RelationshipType is "Flexible" loses the element
                // and so matches one that omits it; any other value stays.
                if (relationshipTypeVal != null && relationshipTypeVal.Value == "Flexible")
                {
                    relationshipTypeVal.Remove();
                }
            }

            var keyColumns = attribute.GetKeyColumns();
            foreach (var keyColumn in keyColumns)
            {
                var nullProcessingVal = keyColumn.GetElement("NullProcessing");
                // The same rule applies to key columns: only NullProcessing set to "Automatic" is
                // removed.
                if (nullProcessingVal != null && nullProcessingVal.Value == "Automatic")
                {
                    nullProcessingVal.Remove();
                }
            }
        }
    }

    private static void RemoveEmptyCollections(XElement dimension)
    {
        // Only an empty Hierarchies wrapper is removed; a dimension that has hierarchies keeps it.
        if (dimension.GetHierarchies().None())
        {
            var hierarchies = dimension.GetHierarchiesRoot();
            hierarchies?.Remove();
        }
    }

    private static void PutDimensionInCanonicalForm(XElement dimension)
    {
        // Runs first so that the annotation sort below sees only the annotations that remain.
        RemoveMicrosoftAnnotations(dimension);
        OrderAttributesById(dimension);
        OrderHierarchiesById(dimension);
        OrderAnnotationsByName(dimension);

        var attributes = dimension.GetAttributes();
        foreach (var attribute in attributes)
        {
            OrderAnnotationsByName(attribute);
            OrderTranslationsByLanguage(attribute);
        }

        var hierarchies = dimension.GetHierarchies();
        foreach (var hierarchy in hierarchies)
        {
            OrderAnnotationsByName(hierarchy);
        }
    }

    private static void RemoveMicrosoftAnnotations(XElement dimension)
    {
        var annotationsRoot = dimension.GetAnnotationsRoot();
        if (annotationsRoot == null)
        {
            return;
        }

        // All returns true on an empty set, so an Annotations element with no children is removed
        // as well, rather than left as an empty wrapper.
        if (AllAnnotationsAreMicrosoftAnnotations(dimension))
        {
            annotationsRoot.Remove();
        }
        else
        {
            GetMicrosoftAnnotations(dimension).Remove();
        }
    }

    private static void OrderAttributesById(XElement dimension)
    {
        dimension.OrderGrandchildrenByElement("Attributes", "Attribute", "ID");
    }

    private static void OrderHierarchiesById(XElement dimension)
    {
        dimension.OrderGrandchildrenByElement("Hierarchies", "Hierarchy", "ID");   
    }

    private static void OrderAnnotationsByName(XElement dimension)
    {
        dimension.OrderGrandchildrenByElement("Annotations", "Annotation", "Name");
    }

    private static void OrderTranslationsByLanguage(XElement dimension)
    {
        dimension.OrderGrandchildrenByElement("Translations", "Translation", "Language");
    }

    private static bool AllAnnotationsAreMicrosoftAnnotations(XElement dim)
    {
        // The match is a case-sensitive substring test on the Name value, so a name containing
        // "Microsoft" with a capital M does not match.
        return dim.GetAnnotations().All(a => a.GetName().Value.Contains("microsoft"));
    }

    private static System.Collections.Generic.IEnumerable<XElement> GetMicrosoftAnnotations(XElement dim)
    {
        return dim.GetAnnotations().Where(a => a.GetName().Value.Contains("microsoft"));
    }
}
