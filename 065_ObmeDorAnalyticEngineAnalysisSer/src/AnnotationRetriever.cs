/*
 * Looks up annotations by key on a database's data source. A database with no data sources yields
 * null.
 */
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = [typeof(IAnnotationRetriever)])]
    internal class AnnotationRetriever : IAnnotationRetriever
    {
        public string GetAnnotationValue(Database db, string annotationKey)
        {
            return GetAnnotation(db, annotationKey).Safe(a => a.Value.InnerText);
        }

        public Annotation GetAnnotation(Database db, string annotationKey)
        {
            if (db.DataSources.None())
            {
                return null;
            }

            // Only the first data source is read, so annotations stored on any other data source
            // are never found.
            var dataSource = db.DataSources[0];
            return dataSource.Annotations.Find(annotationKey);
        }
    }
}
