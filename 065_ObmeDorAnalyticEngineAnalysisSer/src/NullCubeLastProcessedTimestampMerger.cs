/*
 * Implements the merger so each MergeTimestamps call builds a new CubeLastProcessedTimestamps and
 * keeps no earlier state.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices {
    class NullCubeLastProcessedTimestampMerger : ICubeLastProcessedTimestampMerger
    {
        public CubeLastProcessedTimestamps MergeTimestamps()
        {
            return new CubeLastProcessedTimestamps();
        }
    }
}
