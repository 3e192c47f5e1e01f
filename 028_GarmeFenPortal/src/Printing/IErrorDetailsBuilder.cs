/*
 * Produces an error message string without taking any arguments.
 */
namespace GarmeFen.Portal.Printing
{
    public interface IErrorDetailsBuilder
    {
        string GetErrorMessage();
    }
}
