namespace ObmeDor.DataSource.Filter;

/// <summary>
/// A literal filter value of one of the source data types; callers dispatch with
/// SourceValueExtensions.Match.
/// </summary>
public interface ISourceValue
{
}
