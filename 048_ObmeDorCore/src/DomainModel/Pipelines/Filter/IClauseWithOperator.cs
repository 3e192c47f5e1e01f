/*
 * Defines a read-only contract exposing an operator type and a boolean flag.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    public interface IClauseWithOperator
    {
        OperatorType Operator { get; }
        bool Not { get; }
    }
}
