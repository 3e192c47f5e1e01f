/*
 * Aggregation setup for forecasting: calendar id, relationship reference and aggregation levels,
 * all required at creation.
 */
using System;

namespace ObmeDor.SerializationModel
{
    public class SForecastingAggregationSettings
    {
        public required Guid CalendarId { get; set; }
        public required SRelationshipReference Relationship { get; set; }
        public required SForecastingGranularityViewModel AggregationLevels { get; set; }
    }
}
