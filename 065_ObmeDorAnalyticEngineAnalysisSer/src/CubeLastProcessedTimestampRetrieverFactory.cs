/*
 * Builds a CubeLastProcessedTimestampRetriever for one Database and logger, wiring in an
 * AnnotationRetriever and a nested chain of timestamp converters.
 */
using Microsoft.AnalysisServices;
using Serilog;
using ObmeDor.AnalyticEngine.AnalysisServices.Serialization;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

public class CubeLastProcessedTimestampRetrieverFactory
{
    /// <summary>
    /// The converters nest from the inside out: the DateTimeTimestampValueConverter sits inside the
    /// single-timestamp converter, which the plural converter wraps; every call builds fresh
    /// instances.
    /// </summary>
    public ICubeLastProcessedTimestampRetriever LastProcessedTimestampRetriever(Database database, ILogger logger) =>
        new CubeLastProcessedTimestampRetriever(
            database,
            new AnnotationRetriever(),
            new CubeLastProcessedTimestampsConverter(
                new CubeLastProcessedTimestampConverter(
                    new DateTimeTimestampValueConverter())),
            logger);
}
