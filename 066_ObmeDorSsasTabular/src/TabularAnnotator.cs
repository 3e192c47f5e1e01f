/*
 * Marks tabular model objects with annotations and reads those marks back. TabularAnnotator writes
 * its three keys through one helper that updates an existing annotation or adds a new one. Its
 * checks look only at whether a key is present, never at its value. Calculation groups split two
 * ways: user ones carry the user-calculations key, and system ones carry the created key without
 * it. The extension method filters any sequence of objects by the created mark, given a way to
 * reach each object's annotations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Marks tabular objects the product created or published (annotations on the object), so that later publishes
    /// change or remove only the product's own objects and leave hand-made ones alone.
    /// </summary>
    public interface ITabularAnnotator
    {
        bool IsCreatedByPelvazo(AnnotationCollection annotations);
        /// <summary>
        /// The id becomes the annotation's value, so a repeated call replaces the value instead of
        /// adding a second annotation.
        /// </summary>
        void UpdatePelvazoCreatedAnnotation(AnnotationCollection annotations, string id);
        void UpdatePelvazoPublishedAnnotation(AnnotationCollection annotations, string id);

        /// <summary>A product-created calculation group that is not the user's own.</summary>
        bool IsSystemCalculationsGroup(Table table);

        /// <summary>A calculation group built from the user's calculated members.</summary>
        bool IsUserCalculationsGroup(Table table);
        void SetPelvazoUserCalculationsAnnotation(Table table, string id);
    }

    [SingleInstance(As = new[] { typeof(ITabularAnnotator) })]
    public class TabularAnnotator : ITabularAnnotator
    {
        private const string PelvazoCreatedAnnotationKey = "PelvazoCreatedObject";
        private const string PelvazoPublishedAnnotationKey = "PelvazoPublishedByModel";
        private const string PelvazoUserCalculationsAnnotationKey = "PelvazoUserCalculations";

        public bool IsCreatedByPelvazo(AnnotationCollection annotations) => annotations.ContainsName(PelvazoCreatedAnnotationKey);

        public void UpdatePelvazoCreatedAnnotation(AnnotationCollection annotations, string id) => Set(annotations, PelvazoCreatedAnnotationKey, id);

        public void UpdatePelvazoPublishedAnnotation(AnnotationCollection annotations, string id) => Set(annotations, PelvazoPublishedAnnotationKey, id);

        // A group carrying both the created key and the user-calculations key counts as a user
        // group, so this check and IsUserCalculationsGroup never both hold for one table.
        public bool IsSystemCalculationsGroup(Table table) =>
            table.CalculationGroup != null && IsCreatedByPelvazo(table.Annotations) && !IsUserCalculationsGroup(table);

        // Only tables with a calculation group qualify, and the presence of the key is enough.
        public bool IsUserCalculationsGroup(Table table) =>
            table.CalculationGroup != null && table.Annotations.ContainsName(PelvazoUserCalculationsAnnotationKey);

        public void SetPelvazoUserCalculationsAnnotation(Table table, string id) => Set(table.Annotations, PelvazoUserCalculationsAnnotationKey, id);

        private static void Set(AnnotationCollection annotations, string name, string value)
        {
            // Updating the found annotation in place keeps one annotation per key across repeated
            // calls.
            var annotation = annotations.Find(name);
            if (annotation != null)
            {
                annotation.Value = value;
            }
            else
            {
                annotations.Add(new Annotation { Name = name, Value = value });
            }
        }
    }

    /// <summary>
    /// The selector maps each object to its annotation collection, for example a table to its
    /// Annotations.
    /// </summary>
    public static class TabularAnnotatorExtensions
    {
        /// <summary>The objects carrying the product's creation mark.</summary>
        public static IEnumerable<T> CreatedByPelvazo<T>(this IEnumerable<T> objects, Func<T, AnnotationCollection> annotations, ITabularAnnotator annotator)
            => objects.Where(o => annotator.IsCreatedByPelvazo(annotations(o)));
    }
}
