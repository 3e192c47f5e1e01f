/*
 * Immutable pair of a formatted display value and how many times that value occurs.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public record ValueCountViewModel(string Value, long Count);
