/*
 * Calculation status kind plus an optional error message text.
 */
namespace ObmeDor.SerializationModel
{
    public class SCalculationStatus
    {
        public SCalculationStatusType Type { get; set; }

        public string? ErrorMessage { get; set; }
    }
}
