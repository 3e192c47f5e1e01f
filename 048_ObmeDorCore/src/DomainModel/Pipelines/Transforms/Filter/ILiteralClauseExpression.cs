/*
 * Filter clause expression holding a literal string value.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
    public interface ILiteralClauseExpression : IClauseExpression
    {
        string Value { get; }
    }
}
