/*
 * Defines the concrete foreign key operands for flexible relationship clauses: a local column
 * reference, a literal string, or a parameter name. The literal and parameter kinds are sealed and
 * expose setters to change their value in place. The column kind is not sealed and accepts any
 * ILocalColumnReference.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

public class FlexibleRelationshipForeignKeyColumnClauseExpression : ColumnClauseExpression<ILocalColumnReference>, IFlexibleRelationshipForeignKeyClauseExpression
{
    public FlexibleRelationshipForeignKeyColumnClauseExpression(ILocalColumnReference column) : base(column) { }
}

public sealed class FlexibleRelationshipForeignKeyLiteralClauseExpression : LiteralClauseExpression, IFlexibleRelationshipForeignKeyClauseExpression
{
    public FlexibleRelationshipForeignKeyLiteralClauseExpression(string value) : base(value) { }

    public void SetValue(string value) => Value = value;
}

public sealed class FlexibleRelationshipForeignKeyParameterClauseExpression : ParameterClauseExpression, IFlexibleRelationshipForeignKeyClauseExpression
{
    public FlexibleRelationshipForeignKeyParameterClauseExpression(ParameterName name) : base(name) { }

    public void SetParameter(ParameterName name) => Name = name;
}
