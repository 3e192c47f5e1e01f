/*
 * Holds a result type and a message. Results are built only through the three static factories,
 * because the constructor is private; Warning and Failed store whatever message they get, null
 * included.
 */
namespace ObmeDor.DataSource.TestConnection;

/// <summary>
/// The outcome of testing one connection. A success carries no message.
/// </summary>
public class TestConnectionResult : ITestConnectionResult
{
    private TestConnectionResult(TestConnectionResultType resultType, string message)
    {
        ResultType = resultType;
        Message = message;
    }

    public TestConnectionResultType ResultType { get; }

    public string Message { get; }

    public static TestConnectionResult Success() => new(TestConnectionResultType.Success, null);

    public static TestConnectionResult Warning(string message) => new(TestConnectionResultType.Warning, message);

    public static TestConnectionResult Failed(string message) => new(TestConnectionResultType.Failed, message);

    /// <summary>
    /// Passes this result to the visitor and returns its answer unchanged.
    /// </summary>
    public T Accept<T>(ITestConnectionResultVisitor<T> visitor) => visitor.Visit(this);
}
