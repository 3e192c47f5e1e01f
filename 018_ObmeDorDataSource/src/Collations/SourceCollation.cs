namespace ObmeDor.DataSource.Collations;

/// <summary>
/// Represents sort options.
/// </summary>
public record SourceCollation(ISourceSortMethod SortMethod)
{
    /// <summary>
    /// Creates binary sort instance.
    /// </summary>
    public static SourceCollation Binary => new(new BinarySort());

    /// <summary>
    /// Creates dictionary sort instance with specified parameters.
    /// </summary>
    /// <param name="caseSensitive">Is sort case sensitive.</param>
    /// <param name="accentSensitive">Is sort accent sensitive.</param>
    /// <returns>Dictionary sort instance with specified parameters.</returns>
    public static SourceCollation Dictionary(bool caseSensitive, bool accentSensitive) =>
        new(new DictionarySort(caseSensitive, accentSensitive));

    /// <summary>
    /// Represents binary sort method.
    /// </summary>
    public record BinarySort : ISourceSortMethod;

    /// <summary>
    /// Represents dictionary sort method.
    /// </summary>
    /// <param name="CaseSensitive">Is sort case sensitive.</param>
    /// <param name="AccentSensitive">Is sort accent sensitive.</param>
    public record DictionarySort(bool CaseSensitive, bool AccentSensitive) : ISourceSortMethod;
}
