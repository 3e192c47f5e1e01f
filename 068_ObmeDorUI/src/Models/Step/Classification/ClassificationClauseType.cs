/*
 * Six clause comparisons; by declaration order Equals is 0 and Matches is 5.
 */
namespace ObmeDor.UI.Models.Step.Classification;

[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI")]
public enum ClassificationClauseType
{
    Equals,
    GreaterThan,
    GreaterThanOrEqual,
    LessThan,
    LessThanOrEqual,
    Matches
}
