/*
 * Flat serialization shape for last-processed times: an Id and a time string for each dimension
 * and each measure group.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.Serialization
{
    public class SCubeLastProcessedTimestamps
    {
        public SCubeLastProcessedTimestamp[] Dimensions { get; set; }

        public SCubeLastProcessedTimestamp[] MeasureGroups { get; set; }
    }

    public class SCubeLastProcessedTimestamp
    {
        public string Id { get; set; }

        public string     LatestCreatedTime { get; set; }
    }
}
