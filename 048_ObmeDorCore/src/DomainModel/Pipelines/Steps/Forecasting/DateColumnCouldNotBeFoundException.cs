/*
 * Defines the error raised when forecasting needs the Date pipeline's default column but it has
 * been deleted.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    public class DateColumnCouldNotBeFoundException : Exception
    {
        public DateColumnCouldNotBeFoundException()
            : base("Forecasting requires the default column in the Date pipeline to have not been deleted.")
        {
        }

    }
}
