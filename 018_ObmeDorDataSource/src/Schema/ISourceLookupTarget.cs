namespace ObmeDor.DataSource.Schema;

/// <summary>
/// Provides a lookup target model.
/// </summary>
public interface ISourceLookupTarget
{
    /// <summary>
    /// Accepts visitor.
    /// </summary>
    /// <typeparam name="T">Visitor result.</typeparam>
    /// <param name="visitor">Visitor.</param>
    /// <returns>Visitor result.</returns>
    T Accept<T>(ISourceLookupTargetVisitor<T> visitor);
}
