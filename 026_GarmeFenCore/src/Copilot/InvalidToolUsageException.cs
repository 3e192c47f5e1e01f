/*
 * Exception type that only passes its message on to the base Exception.
 */
namespace GarmeFen.Core.Copilot;

public class InvalidToolUsageException : Exception
{
    public InvalidToolUsageException(string message) : base(message)
    {
    }
}
