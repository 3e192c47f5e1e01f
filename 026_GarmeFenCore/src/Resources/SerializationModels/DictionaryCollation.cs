using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Core.Resources.SerializationModels;

/// <summary>
/// Variants used to serialize dictionary collated model members that may be partially overriden
/// with a certain base collation configured in the same resource
/// </summary>
public record DictionaryCollation : ModelCollationOptions
{
    /// <summary>
    /// Gets a boolean value indicating whether this collation is case sensitive
    /// </summary>
    [SuppressMessage("Style", "IDE0075:Simplify conditional expression", Justification = "This is more readable")]
    public bool CaseSensitive { get; init; }
    /// <summary>
    /// Gets a boolean value indicating whether this collation is accent sensitive
    /// </summary>
    [SuppressMessage("Style", "IDE0075:Simplify conditional expression", Justification = "This is more readable")]
    public bool AccentSensitive { get; init; }
}
