/*
 * An error from a calculation, exposed only as a message string.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public interface ICalculationError
    {
        string Message { get; }
    }
}
