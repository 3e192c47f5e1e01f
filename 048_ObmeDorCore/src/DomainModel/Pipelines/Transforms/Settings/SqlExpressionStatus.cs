/*
 * Gives a SQL expression one of three states. Indeterminate is 0, so a default or unset value
 * reads as Indeterminate; Valid is 1 and Invalid is 2.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public enum SqlExpressionStatus
{
    Indeterminate = 0,
    Valid,
    Invalid,
}
