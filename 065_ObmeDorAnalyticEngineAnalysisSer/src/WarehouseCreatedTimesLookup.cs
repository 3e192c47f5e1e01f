/*
 * Looks up warehouse created timestamps for cube objects by id. Dimensions and measure groups are
 * kept in two separate dictionaries, so the same id can map to different values in each. The
 * dictionaries are stored as passed, without copying. Each getter delegates to the Get extension
 * on its own dictionary.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class WarehouseCreatedTimesLookup
    {
        private readonly IReadOnlyDictionary<string, WarehouseCreatedTimestamps> dimensions;
        private readonly IReadOnlyDictionary<string, WarehouseCreatedTimestamps> measureGroups;

        public WarehouseCreatedTimesLookup(IReadOnlyDictionary<string, WarehouseCreatedTimestamps> dimensions,
            IReadOnlyDictionary<string, WarehouseCreatedTimestamps> measureGroups)
        {
            this.dimensions = dimensions;
            this.measureGroups = measureGroups;
        }

        public WarehouseCreatedTimestamps GetDimensionTime(string dimensionId)
        {
            return dimensions.Get(dimensionId);
        }

        public WarehouseCreatedTimestamps GetMeasureGroupTime(string measureGroupId)
        {
            return measureGroups.Get(measureGroupId);
        }
    }
}
