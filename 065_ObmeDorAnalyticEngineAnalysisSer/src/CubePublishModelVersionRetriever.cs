/*
 * Decides whether a published cube database lags behind the current published model version. It
 * compares a timestamp stored in a database annotation against IPublishedModelVersionProvider.
 */
using System;
using System.Globalization;
using Microsoft.AnalysisServices;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class CubePublishModelVersionRetriever : ICubePublishModelVersionRetriever
    {
        private readonly IPublishedModelVersionProvider _modelVersionProvider;
        private readonly IAnnotationRetriever _annotationRetriever;

        public CubePublishModelVersionRetriever(IPublishedModelVersionProvider modelVersionProvider, IAnnotationRetriever annotationRetriever)
        {
            _modelVersionProvider = modelVersionProvider;
            _annotationRetriever = annotationRetriever;
        }

        public bool IsCubeOutOfDate(Database database)
        {
            var rawCubePublishedVersion = _annotationRetriever.GetAnnotationValue(database, AnnotationNames.PublishedVersionAnnotationName);
            if (rawCubePublishedVersion == null) return true;
            // A missing annotation, or text that does not parse as a date, counts as out of date.
            // RoundtripKind keeps the Kind the text states, but DateTime's != compares ticks only,
            // so an equal value with a different Kind still counts as current.
            return !DateTime.TryParse(rawCubePublishedVersion, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var cubePublishedVersion) || cubePublishedVersion != _modelVersionProvider.PublishedModelVersion;
        }
    }
}
