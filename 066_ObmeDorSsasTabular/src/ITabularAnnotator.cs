/*
 * Declares how a Pelvazo creation mark is checked, and how creation and publication ids are
 * written into a metadata object's annotation collection.
 */
using Microsoft.AnalysisServices.Tabular;

namespace ObmeDor.Ssas.Tabular
{
    public interface ITabularAnnotator<T> where T : NamedMetadataObject
    {
        bool IsCreatedByPelvazo(NamedMetadataObjectCollection<Annotation, T> toAnnotate);
        void UpdatePelvazoCreatedAnnotation(NamedMetadataObjectCollection<Annotation, T> toAnnotate, string id);
        void UpdatePelvazoPublishedAnnotation(NamedMetadataObjectCollection<Annotation, T> toAnnotate, string id);
    }
}
