namespace ObmeDor.DataSource.Filter;

/// <summary>
/// The text a substring clause matches against: taken from a column or given as a literal
/// (SubstringExtensions.Match).
/// </summary>
public interface ISubstring
{
}
