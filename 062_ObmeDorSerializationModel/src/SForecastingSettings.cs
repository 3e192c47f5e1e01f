/*
 * Forecasting inputs: the result table name; the series identifier, time and value columns; extra
 * input columns; and aggregation settings. All six properties are required, so every object
 * initializer must set each one.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SForecastingSettings
    {
        public required string ResultTable { get; set; }
        public required SColumnReference SeriesIdentifierColumn { get; set; }
        public required SColumnReference InputTimeColumn { get; set; }
        public required SForecastingAggregationSettings ForecastingAggregationSettings { get; set; }
        public required List<SColumnReference> AdditionalInputColumns { get; set; }
        public required SColumnReference ValueColumn { get; set; }
    }
}
