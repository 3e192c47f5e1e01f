/*
 * Base for literal clause expressions, holding a raw string value that only subclasses can change.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public abstract class LiteralClauseExpression : ILiteralClauseExpression, IClauseExpression
  {
    protected LiteralClauseExpression(string value) => this.Value = value;

    public string Value { get; protected set; }
  }
}
