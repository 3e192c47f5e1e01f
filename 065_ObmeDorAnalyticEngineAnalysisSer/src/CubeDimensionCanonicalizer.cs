/*
 * Rewrites a cube dimension XML element in place into a form used for comparison. The base class
 * calls PutElementInComparisonForm, which first canonicalizes the element and then strips parts.
 * Canonicalizing drops annotations whose name contains "microsoft" and sorts attributes by
 * AttributeID and hierarchies by HierarchyID. Stripping removes the description, the translations,
 * an empty hierarchies collection, and the AttributeHierarchyVisible and AttributeHierarchyEnabled
 * elements from each attribute. As a result, two definitions that differ only in these parts end
 * up with the same element shape.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using System;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Text.Xml;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class CubeDimensionCanonicalizer : CubeObjectCanonicalizer, ICubeDimensionCanonicalizer
    {
        protected override void PutElementInComparisonForm(XElement element)
        {
            PutCubeDimensionInComparisonForm(element);
        }

        private static void PutCubeDimensionInComparisonForm(XElement cubeDimension)
        {
            PutCubeDimensionInCanonicalForm(cubeDimension);
            RemoveDescriptionsAndTranslationsFromCubeDimension(cubeDimension);
            RemoveEmptyCollections(cubeDimension);
            RemoveUnsupportedProperties(cubeDimension);
        }

        private static void RemoveDescriptionsAndTranslationsFromCubeDimension(XElement cubeDimension)
        {
            RemoveDescription(cubeDimension);
            RemoveTranslations(cubeDimension);
        }

        private static void RemoveEmptyCollections(XElement cubeDimension)
        {
            // The Hierarchies root is removed only when it holds no hierarchies, so an empty root
            // and a missing one look alike.
            if (!cubeDimension.GetHierarchies().Any())
            {
                var hierarchiesRoot = cubeDimension.GetHierarchiesRoot();
                // The root may be absent, so the null-conditional skips removal in that case.
                hierarchiesRoot?.Remove();
            }
        }

        private static void RemoveUnsupportedProperties(XElement cubeDimension)
        {
            var attributes = cubeDimension.GetAttributes();
            foreach (var attribute in attributes)
            {
                // These two elements are dropped from every attribute. The null-conditional skips
                // attributes that lack them.
                attribute.GetElement("AttributeHierarchyVisible")?.Remove();
                attribute.GetElement("AttributeHierarchyEnabled")?.Remove();
            }
        }

        private static void PutCubeDimensionInCanonicalForm(XElement cubeDimension)
        {
            RemoveMicrosoftAnnotations(cubeDimension);
            OrderAttributesByAttributeId(cubeDimension);
            OrderHierarchiesByHierarchyId(cubeDimension);
        }

        private static void RemoveMicrosoftAnnotations(XElement cubeDimension)
        {
            var annotations = cubeDimension.GetAnnotationsRoot();

            if (annotations == null)
            {
                return;
            }

            // When every annotation matches, the whole Annotations root goes, so no empty wrapper
            // is left. All is true on an empty sequence, so an Annotations root with no
            // annotations is removed too.
            if (AllAnnotationsAreMicrosoftAnnotations(cubeDimension))
            {
                annotations.Remove();
                return;
            }

            var microsoftAnnotations = GetMicrosoftAnnotations(cubeDimension);
            // This is LINQ to XML's Remove on a sequence, which copies the matches first. Removing
            // while the query is still lazy therefore does not break enumeration.
            microsoftAnnotations.Remove();
        }

        private static bool AllAnnotationsAreMicrosoftAnnotations(XElement cubeDimension)
        {
            // Contains is case-sensitive here. A name holding "Microsoft" with a capital M does
            // not match, so it is neither counted by this check nor removed.
            return cubeDimension.GetAnnotations().All(a => a.GetName().Value.Contains("microsoft"));
        }

        private static System.Collections.Generic.IEnumerable<XElement> GetMicrosoftAnnotations(XElement cubeDimension)
        {
            return cubeDimension.GetAnnotations().Where(a => a.GetName().Value.Contains("microsoft"));
        }

        private static void OrderAttributesByAttributeId(XElement cubeDimension)
        {
            cubeDimension.OrderGrandchildrenByElement("Attributes", "Attribute", "AttributeID");
        }

        private static void OrderHierarchiesByHierarchyId(XElement cubeDimension)
        {
            cubeDimension.OrderGrandchildrenByElement("Hierarchies", "Hierarchy", "HierarchyID");
        }
    }
}
