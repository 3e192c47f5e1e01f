namespace ObmeDor.DataSource.Schema;

/// <summary>
/// Provides a source lookup target visitor.
/// </summary>
/// <typeparam name="T">Visitor result.</typeparam>
public interface ISourceLookupTargetVisitor<out T>
{
    /// <summary>
    /// Gets the result of visiting a lookup target.
    /// </summary>
    /// <param name="lookupTarget">The lookup target.</param>
    /// <returns>The result of visiting the lookup target.</returns>
    T Visit(SourceLookupTarget lookupTarget);

    /// <summary>
    /// Gets the result of visiting a name column lookup target.
    /// </summary>
    /// <param name="lookupTarget">The name column lookup target.</param>
    /// <returns>The result of visiting the name column lookup target.</returns>
    T Visit(NameColumnSourceLookupTarget lookupTarget);
}
