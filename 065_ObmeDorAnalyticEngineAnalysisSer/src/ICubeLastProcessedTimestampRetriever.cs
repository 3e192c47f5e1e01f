/*
 * Reads the last-processed timestamps of a cube database and reports through the supplied logger.
 */
using Serilog;
using Microsoft.AnalysisServices;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface ICubeLastProcessedTimestampRetriever
    {
        CubeLastProcessedTimestamps RetrieveLastProcessedTimes(Database database, ILogger logger);
    }
}
