/*
 * Defines the error for a forecasting column (time, value or additional input) that is not mapped
 * in the input schema. Each static property returns a new instance.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    public class UnmappedForecastingColumnException : Exception
    {
        public static UnmappedForecastingColumnException Time => new("Time");

        public static UnmappedForecastingColumnException Value => new("Value");

        public static UnmappedForecastingColumnException AdditionalInput => new("Additional input");

        public UnmappedForecastingColumnException(string columnName)
            : base($"{columnName} column for forecasting is not mapped in the input schema.")
        {
        }


    }
}
