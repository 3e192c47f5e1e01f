/*
 * Step carrying forecasting settings, which must be supplied at creation.
 */
using System.Runtime.CompilerServices;

namespace ObmeDor.SerializationModel
{
    public class SForecastingStep : SStep
    {
        public required SForecastingSettings ForecastingSettings { get; set; }
    }
}
