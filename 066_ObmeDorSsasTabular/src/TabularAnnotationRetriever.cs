using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Reads the annotations the product writes on a tabular database's model (TabularCubeProcessor: which model
    /// published the database).
    /// </summary>
    public interface IAnnotationRetriever
    {
        Maybe<string> GetAnnotationValue(Database db, string annotationKey);
    }

    [SingleInstance(As = new[] { typeof(IAnnotationRetriever) })]
    public class TabularAnnotationRetriever : IAnnotationRetriever
    {
        /// <summary>
        /// None for a database without a model or without the annotation.
        /// </summary>
        public Maybe<string> GetAnnotationValue(Database db, string annotationKey) =>
            db.Model?.Annotations.Find(annotationKey)?.Value;
    }
}
