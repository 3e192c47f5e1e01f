/*
 * Positional record holding two flags and an optional caption column, with init-only properties
 * and equality that compares all three values.
 */
using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel;

public record SEnumConfiguration(bool Enabled, bool AutomaticRefresh, [CanBeNull] SColumnReference CaptionColumn)
{
}
