/*
 * Filter clause expression identified by a parameter name.
 */
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
    public interface IParameterClauseExpression : IClauseExpression
    {
        ParameterName Name { get; }
    }
}
