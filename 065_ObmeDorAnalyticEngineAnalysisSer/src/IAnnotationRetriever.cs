/*
 * Looks up an annotation on an AMO database by its key, returning either the Annotation object or
 * only its value string.
 */
using Microsoft.AnalysisServices;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnnotationRetriever
    {
        string GetAnnotationValue(Database db, string annotationKey);
        Annotation GetAnnotation(Database db, string annotationKey);
    }
}
