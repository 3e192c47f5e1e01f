namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Splits a filter clause value used with the InClause type operator into the
/// the individual values that can be included with the same filter.
///
/// Prior to the support of the Like with Regular Expression InClause operator, a simple
/// split of the filter value text using "," as a delimeter would work as we could not
/// select data with spaces or commas contained within a particular value, but we
/// do to support that now, so this interface is used to split together and recombine
/// filter values in the UI for display.
/// </summary>
public interface IInClauseExpressionValueSplitter
{
    /// <summary>
    /// Splits a stored IN value into its separate values; values may themselves contain commas or
    /// spaces.
    /// </summary>
    IEnumerable<string> SplitExpressionValue(string expressionValue);
    /// <summary>
    /// Joins the values back into the stored form; it should be the inverse of
    /// SplitExpressionValue.
    /// </summary>
    string JoinExpressionValues(IEnumerable<string> expressionValues);
}
