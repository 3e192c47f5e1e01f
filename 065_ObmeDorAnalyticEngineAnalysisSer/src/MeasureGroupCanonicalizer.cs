/*
 * Brings a measure group's XML into comparison form before the base class's generic sort. Measure
 * annotations are sorted by Name, and each measure's Visible element is removed. The group's
 * Dimension entries are sorted by CubeDimensionID and their attribute entries by AttributeID, and
 * each entry's Cardinality element is dropped. Descriptions and translations on the group and its
 * measures are removed, and Materialization is removed where it equals "Indirect". Visibility and
 * cardinality therefore never register as differences.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

using System.Xml.Linq;
using Pelvazo.Text.Xml;

internal class MeasureGroupCanonicalizer : CubeObjectCanonicalizer, IMeasureGroupCanonicalizer
{
    protected override void PutElementInComparisonForm(XElement element)
    {
        PutMeasureGroupInComparisonForm(element);
    }

    private static void PutMeasureGroupInComparisonForm(XElement measureGroup)
    {
        PutMeasureGroupInCanonicalForm(measureGroup);
        RemoveDescriptionsAndTranslationsFromMeasureGroup(measureGroup);
        RemoveDefaultValues(measureGroup);
    }

    private static void RemoveDescriptionsAndTranslationsFromMeasureGroup(XElement measureGroup)
    {
        RemoveDescription(measureGroup);
        RemoveTranslations(measureGroup);

        var measures = measureGroup.GetMeasures();
        foreach (var measure in measures)
        {
            RemoveDescription(measure);
            RemoveTranslations(measure);
        }
    }

    private static void PutMeasureGroupInCanonicalForm(XElement measureGroup)
    {
        var measures = measureGroup.GetMeasures();
        foreach (var measure in measures)
        {
            OrderAnnotationsByName(measure);
            // Visible is removed whatever its value, so showing or hiding a measure on its own is
            // never reported as a change.
            RemoveVisible(measure);
        }

        OrderRelationshipsByCubeDimensionId(measureGroup);

        var measureGroupDimensions = measureGroup.GetDimensions();
        foreach (var measureGroupDimension in measureGroupDimensions)
        {
            OrderAttributesByAttributeId(measureGroupDimension);
            // Cardinality is dropped whatever its value, unlike Materialization, which is removed
            // only when it matches one value.
            RemoveCardinality(measureGroupDimension);
        }
    }

    private static void RemoveDefaultValues(XElement measureGroup)
    {
        var measureGroupDimensions = measureGroup.GetDimensions();
        foreach (var measureGroupDimension in measureGroupDimensions)
        {
            var materializationVal = measureGroupDimension.GetElement("Materialization");
            // Only the exact text "Indirect" is removed; any other value stays and is compared.
            if (materializationVal != null && materializationVal.Value == "Indirect")
            {
                materializationVal.Remove();
            }
        }
    }

    private static void RemoveVisible(XElement measure)
    {
        var visibleVal = measure.GetElement("Visible");
        visibleVal?.Remove();
    }

    private static void OrderAnnotationsByName(XElement measure)
    {
        measure.OrderGrandchildrenByElement("Annotations", "Annotation", "Name");
    }

    private static void OrderRelationshipsByCubeDimensionId(XElement measureGroup)
    {
        // Sorting the repeated Dimension elements by CubeDimensionID gives them a fixed order,
        // which the base class's stable name sort then keeps.
        measureGroup.OrderGrandchildrenByElement("Dimensions", "Dimension", "CubeDimensionID");
    }

    private static void OrderAttributesByAttributeId(XElement measureGroupDimension)
    {
        measureGroupDimension.OrderGrandchildrenByElement("Attributes", "Attribute", "AttributeID");
    }

    private static void RemoveCardinality(XElement measureGroupDimension)
    {
        var cardinalityVal = measureGroupDimension.GetElement("Cardinality");
        cardinalityVal?.Remove();
    }
}
