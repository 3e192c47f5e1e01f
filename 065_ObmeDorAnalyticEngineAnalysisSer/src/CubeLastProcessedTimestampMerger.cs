/*
 * Merges stored last-processed timestamps with newly updated ones, separately for dimensions and
 * measure groups. Entries are keyed by cube object id, and an updated entry replaces a stored one
 * with the same id. When there are no updates at all, the input object is returned as is.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = [typeof(ICubeLastProcessedTimestampMerger)])]
    internal class CubeLastProcessedTimestampMerger : ICubeLastProcessedTimestampMerger
    {
        public CubeLastProcessedTimestamps MergeTimestamps(CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
            AccumulatedUpdatedTimestamps updatedTimestamps)
        {
            if (updatedTimestamps.Dimensions.None() && updatedTimestamps.MeasureGroups.None())
            {
                // Returns the very same instance instead of a copy.
                return cubeLastProcessedTimestamps;
            }

            // ToDictionary throws if the stored list holds two entries with the same id.
            var mergedDimensions = cubeLastProcessedTimestamps.Dimensions.ToDictionary(t => t.CubeObjectId);
            var mergedMeasures = cubeLastProcessedTimestamps.MeasureGroups.ToDictionary(t => t.CubeObjectId);
            // Worked example: stored {A:t1, B:t2} and updates {B:t3, C:t4} merge to A:t1, B:t3,
            // C:t4. If an id repeats within the updates, the later entry wins.
            foreach (var dimensionTimestamp in updatedTimestamps.Dimensions)
            {
                mergedDimensions[dimensionTimestamp.CubeObjectId] = dimensionTimestamp;
            }

            foreach (var measureGroupTimestamp in updatedTimestamps.MeasureGroups)
            {
                mergedMeasures[measureGroupTimestamp.CubeObjectId] = measureGroupTimestamp;
            }

            return new CubeLastProcessedTimestamps(mergedDimensions.Values.ToList(),
                mergedMeasures.Values.ToList()
            );
        }
    }
}
