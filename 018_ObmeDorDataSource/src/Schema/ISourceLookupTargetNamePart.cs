namespace ObmeDor.DataSource.Schema;

/// <summary>
/// Provides a lookup target name part model.
/// </summary>
public interface ISourceLookupTargetNamePart
{
    /// <summary>
    /// Accepts visitor.
    /// </summary>
    /// <typeparam name="T">Visitor result.</typeparam>
    /// <param name="visitor">Visitor.</param>
    /// <returns>Visitor result.</returns>
    T Accept<T>(ISourceLookupTargetNamePartVisitor<T> visitor);
}
