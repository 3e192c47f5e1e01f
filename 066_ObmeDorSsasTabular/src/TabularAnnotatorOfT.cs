/*
 * Keeps two id-carrying annotations in a tabular object's annotation collection. The check only
 * tests whether the creation annotation's name is present, ignoring its value and the publication
 * mark. Both updates overwrite the value when the name exists and add an annotation otherwise, so
 * repeated calls never add a second one.
 */
using Microsoft.AnalysisServices.Tabular;
namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Keeps Pelvazo's creation and publication marks as annotations on an object's annotation
    /// collection, so the mark stays with the object in the model.
    /// </summary>
    public class TabularAnnotator<T> : ITabularAnnotator<T>
      where T : NamedMetadataObject
    {
        private const string PelvazoCreatedAnnotationKey = "PelvazoCreatedObject";
        private const string PelvazoPublishedAnnotationKey = "PelvazoPublishedByModel";

        public bool IsCreatedByPelvazo(NamedMetadataObjectCollection<Annotation, T> toAnnotate)
            => toAnnotate
                .ContainsName(PelvazoCreatedAnnotationKey);

        public void UpdatePelvazoCreatedAnnotation(
            NamedMetadataObjectCollection<Annotation, T> toAnnotate, string id
        )
        {
            // Find yields null when the name is absent; for example, a call with id "b" after one
            // with "a" replaces the value instead of adding.
            var createAnnotation = toAnnotate.Find(PelvazoCreatedAnnotationKey);
            if (createAnnotation != null)
                createAnnotation.Value = id;
            else
                toAnnotate.Add(new Annotation { Name = PelvazoCreatedAnnotationKey, Value = id });
        }
        public void UpdatePelvazoPublishedAnnotation(
            NamedMetadataObjectCollection<Annotation, T> toAnnotate, string id
        )
        {
            // Same update-or-add step as above, under the publication key.
            var publishAnnotation = toAnnotate.Find(PelvazoPublishedAnnotationKey);
            if (publishAnnotation != null)
                publishAnnotation.Value = id;
            else
                toAnnotate.Add(new Annotation { Name = PelvazoPublishedAnnotationKey, Value = id });
        }
    }
}
