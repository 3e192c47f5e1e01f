/*
 * Combines a cube's last-processed timestamps with the accumulated updated timestamps and returns
 * the merged CubeLastProcessedTimestamps.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface ICubeLastProcessedTimestampMerger
    {
        CubeLastProcessedTimestamps MergeTimestamps(
            CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
            AccumulatedUpdatedTimestamps updatedTimestamps);
    }
}
