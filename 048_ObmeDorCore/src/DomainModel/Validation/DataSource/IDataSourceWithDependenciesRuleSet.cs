namespace ObmeDor.Core.DomainModel.Validation.DataSource;

/// <summary>
/// The rules of a data source, its additional data sources and the warehouse usage.
/// </summary>
public interface IDataSourceWithDependenciesRuleSet : IRuleSet
{
}
