namespace ObmeDor.AnalyticEngine.AnalysisServices {
    class RetainCurrentCubeLastProcessedTimestampMerger : ICubeLastProcessedTimestampMerger
    {
        private CubeLastProcessedTimestamps ht;
        public RetainCurrentCubeLastProcessedTimestampMerger(CubeLastProcessedTimestamps cubeLastProcessedCubeLastProcessedTimes)
        {
            ht = cubeLastProcessedCubeLastProcessedTimes;
        }

        public CubeLastProcessedTimestamps MergeTimestamps()
        {
            // Hands back the very instance given to the constructor, so changes made by any caller
            // are seen by all later callers.
            return ht;
        }
    }
}
