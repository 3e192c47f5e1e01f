/*
 * Base for parameter clause expressions, holding the parameter name, which only subclasses can
 * reassign.
 */
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public abstract class ParameterClauseExpression : 
    IParameterClauseExpression,
    IClauseExpression
  {
    protected ParameterClauseExpression(ParameterName name) => this.Name = name;

    public ParameterName Name { get; protected set; }
  }
}
