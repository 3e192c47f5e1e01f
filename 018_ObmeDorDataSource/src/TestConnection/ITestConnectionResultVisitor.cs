namespace ObmeDor.DataSource.TestConnection;

/// <summary>
/// Provides API to work with <see cref="ITestConnectionResult"/>.
/// </summary>
/// <typeparam name="TOut">Visitor result.</typeparam>
public interface ITestConnectionResultVisitor<out TOut>
{
    /// <summary>
    /// Gets visitor result.
    /// </summary>
    /// <param name="result">Test connection result.</param>
    /// <returns>Visitor result.</returns>
    TOut Visit(TestConnectionResult result);

    /// <summary>
    /// Gets visitor result.
    /// </summary>
    /// <param name="result">Composite test connection result.</param>
    /// <returns>Visitor result.</returns>
    TOut Visit(CompositeTestConnectionResult result);
}
