/*
 * Immutable pair of a cube object id and a DateTime, set once in the constructor; the private
 * setters keep callers from changing either.
 */
using System;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class CubeLastProcessedTimestamp
    {
        public CubeLastProcessedTimestamp(string cubeObjectId, DateTime latestCreatedTime)
        {
            CubeObjectId = cubeObjectId;
            LatestCreatedTime = latestCreatedTime;
        }

        public string CubeObjectId { get; private set; }

        public DateTime LatestCreatedTime { get; private set; }
    }
}
