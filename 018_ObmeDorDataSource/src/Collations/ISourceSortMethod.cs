namespace ObmeDor.DataSource.Collations;

/// <summary>
/// How the source sorts text: binary or dictionary (SourceSortMethodExtensions.Match).
/// </summary>
public interface ISourceSortMethod
{
}
