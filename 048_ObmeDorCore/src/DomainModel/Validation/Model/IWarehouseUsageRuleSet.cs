namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// The rules a job checks before it uses the model's warehouse (server, database name, collation).
/// </summary>
public interface IWarehouseUsageRuleSet : IRuleSet
{
}
