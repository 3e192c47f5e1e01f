/*
 * Exception with a fixed message for a model that lacks a single date pipeline.
 */
namespace ObmeDor.Core.DomainModel
{
    public class ExpectedASingleDatePipelineException : Exception
    {
        public ExpectedASingleDatePipelineException() : base("Expected a single date pipeline in the model")
        {
        }
    }
}
