namespace ObmeDor.DataSource.TestConnection;

/// <summary>
/// Provides test connection result.
/// </summary>
public interface ITestConnectionResult
{
    /// <summary>
    /// Accepts visitor.
    /// </summary>
    /// <typeparam name="T">Visitor result.</typeparam>
    /// <param name="visitor">Visitor.</param>
    /// <returns>Visitor result.</returns>
    T Accept<T>(ITestConnectionResultVisitor<T> visitor);
}
