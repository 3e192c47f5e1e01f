/*
 * Implements the merger by handing back the timestamps it was given when it was constructed.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices {
    class RetainCurrentCubeLastProcessedTimestampMerger : ICubeLastProcessedTimestampMerger
    {
        private CubeLastProcessedTimestamps cubeLastProcessedTimestamps;
        public RetainCurrentCubeLastProcessedTimestampMerger(CubeLastProcessedTimestamps cubeLastProcessedCubeLastProcessedTimes)
        {
            cubeLastProcessedTimestamps = cubeLastProcessedCubeLastProcessedTimes;
        }

        public CubeLastProcessedTimestamps MergeTimestamps()
        {
            // No merging happens here: the value captured by the constructor is returned as is on
            // every call.
            return cubeLastProcessedTimestamps;
        }
    }
}
