namespace ObmeDor.DataSource.Schema;

/// <summary>
/// Provides API to work with <see cref="ISourceLookupTargetNamePart"/>.
/// </summary>
/// <typeparam name="T">Visitor result.</typeparam>
public interface ISourceLookupTargetNamePartVisitor<out T>
{
    /// <summary>
    /// Gets the result of visiting a fixed name part.
    /// </summary>
    /// <param name="fixedSourceLookupTargetNamePart">The fixed name part.</param>
    /// <returns>The result of visiting the fixed name part.</returns>
    T Visit(FixedSourceLookupTargetNamePart fixedSourceLookupTargetNamePart);

    /// <summary>
    /// Gets the result of visiting a caption name part.
    /// </summary>
    /// <param name="captionSourceLookupTargetNamePart">The caption name part.</param>
    /// <returns>The result of visiting the caption name part.</returns>
    T Visit(CaptionSourceLookupTargetNamePart captionSourceLookupTargetNamePart);

    /// <summary>
    /// Gets the result of visiting a name name part.
    /// </summary>
    /// <param name="nameSourceLookupTargetNamePart">The name name part.</param>
    /// <returns>The result of visiting the name name part.</returns>
    T Visit(NameSourceLookupTargetNamePart nameSourceLookupTargetNamePart);
}
