/*
 * Holds last-processed timestamps for dimensions and measure groups and looks them up by cube
 * object id. The parameterless constructor gives two empty lists, which the retriever uses as its
 * fallback.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class CubeLastProcessedTimestamps
    {
        public CubeLastProcessedTimestamps(IReadOnlyList<CubeLastProcessedTimestamp> dimensions,
            IReadOnlyList<CubeLastProcessedTimestamp> measureGroups)
        {
            Dimensions = dimensions;
            MeasureGroups = measureGroups;
        }

        public CubeLastProcessedTimestamps() : this(
            new List<CubeLastProcessedTimestamp>(),
            new List<CubeLastProcessedTimestamp>())
        {
        }

        public IReadOnlyList<CubeLastProcessedTimestamp> Dimensions { get; }
        public IReadOnlyList<CubeLastProcessedTimestamp> MeasureGroups { get; }

        /// <summary>
        /// If the lookup yields no entry, the null-conditional makes the result null.
        /// CubeObjectProcessTypeJudge treats a null time as never processed.
        /// </summary>
        public DateTime? GetDimensionTime(string dimensionId)
        {
            // Matches on exact, case-sensitive string equality of CubeObjectId.
            var dimensionTimestamps =
                Dimensions.SingleOrDefaultIfMore(d => d.CubeObjectId == dimensionId);
            return dimensionTimestamps?.LatestCreatedTime;
        }

        public DateTime? GetMeasureGroupTime(string measureGroupId)
        {
            var measureGroupTimestamps =
                MeasureGroups.SingleOrDefaultIfMore(d => d.CubeObjectId == measureGroupId);
            return measureGroupTimestamps?.LatestCreatedTime;
        }
    }
}
