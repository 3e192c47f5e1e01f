/*
 * Reads a cube database's last-processed timestamps from the JSON in its
 * "Pelvazo.LatestCreatedTimes" annotation. The JSON is deserialized into the serialization type
 * and then converted to the domain model. Several cases all give an empty timestamps object: a
 * null database, a missing annotation, a null conversion result, or any exception while parsing or
 * converting. Exceptions are logged as a warning first.
 */
using System;
using Microsoft.AnalysisServices;
using Serilog;
using Pelvazo.JsonSerialization;
using ObmeDor.AnalyticEngine.AnalysisServices.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class CubeLastProcessedTimestampRetriever : ICubeLastProcessedTimestampRetriever
    {
        private readonly IAnnotationRetriever _annotationRetriever;
        private readonly ICubeLastProcessedTimestampsConverter _cubeLastProcessedTimestampsConverter;

        public CubeLastProcessedTimestampRetriever(
            IAnnotationRetriever annotationRetriever,
            ICubeLastProcessedTimestampsConverter cubeLastProcessedTimestampsConverter)
        {
            _annotationRetriever = annotationRetriever;
            _cubeLastProcessedTimestampsConverter = cubeLastProcessedTimestampsConverter;
        }

        public CubeLastProcessedTimestamps RetrieveLastProcessedTimes(Database database, ILogger logger)
        {
            if (database == null)
            {
                return new CubeLastProcessedTimestamps();
            }

            // The annotation is read through AnnotationRetriever, so only the first data source is
            // searched. A database without data sources also gives null.
            var latestCreatedTimesText = _annotationRetriever.GetAnnotationValue(database, "Pelvazo.LatestCreatedTimes");
            if (latestCreatedTimesText != null)
            {
                try
                {
                    var sLatestCreatedTimes =
                        latestCreatedTimesText.PelvazoFromCleanJson<SCubeLastProcessedTimestamps>();
                    // A null result from the converter is replaced by an empty timestamps object.
                    return _cubeLastProcessedTimestampsConverter.ToDomainModel(sLatestCreatedTimes) ??
                           new CubeLastProcessedTimestamps();
                }
                catch (Exception ex)
                {
                    // Every exception type is caught. The empty result leaves every object without
                    // a time, and the process-type judge turns a missing time into its
                    // non-incremental choice.
                    logger.Warning(ex, "An error occurred when retrieving last processed timestamps from the cube, the cube will be reprocessed in full");
                    return new CubeLastProcessedTimestamps();
                }
            }

            return new CubeLastProcessedTimestamps();
        }
    }
}
