/*
 * Defines the primary key operands for flexible relationship clauses, each paired with a State
 * class holding the same data. Unlike the foreign key side, the column kind accepts any
 * IColumnReference rather than only local ones. The primary key literal and parameter operands
 * expose no setters. The three State classes, by contrast, have public setters, and the column
 * state holds an IColumnReferenceState instead of a live reference.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

/// <summary>
/// Because the type argument is IColumnReference, this side can point at any column reference,
/// whereas the foreign key column operand is limited to ILocalColumnReference.
/// </summary>
public class FlexibleRelationshipPrimaryKeyColumnClauseExpression : ColumnClauseExpression<IColumnReference>,
                                                                     IFlexibleRelationshipPrimaryKeyClauseExpression
{
    public FlexibleRelationshipPrimaryKeyColumnClauseExpression(IColumnReference column) : base(column) { }
}

public sealed class FlexibleRelationshipPrimaryKeyColumnClauseExpressionState : IFlexibleRelationshipPrimaryKeyClauseExpressionState
{
    public FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(IColumnReferenceState column) => Column = column;

    public IColumnReferenceState Column { get; set; }
}

public sealed class FlexibleRelationshipPrimaryKeyLiteralClauseExpression : LiteralClauseExpression,
                                                                            IFlexibleRelationshipPrimaryKeyClauseExpression
{
    public FlexibleRelationshipPrimaryKeyLiteralClauseExpression(string value) : base(value) { }
}

public sealed class FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState : IFlexibleRelationshipPrimaryKeyClauseExpressionState
{
    public FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(string value) => Value = value;

    public string Value { get; set; }
}

public sealed class FlexibleRelationshipPrimaryKeyParameterClauseExpression : ParameterClauseExpression,
                                                                              IFlexibleRelationshipPrimaryKeyClauseExpression
{
    public FlexibleRelationshipPrimaryKeyParameterClauseExpression(ParameterName name) : base(name) { }
}

/// <summary>
/// Name is settable here, while the matching operand class above offers no way to change its name
/// after construction.
/// </summary>
public sealed class FlexibleRelationshipPrimaryKeyParameterClauseExpressionState : IFlexibleRelationshipPrimaryKeyClauseExpressionState
{
    public FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(ParameterName name) => Name = name;

    public ParameterName Name { get; set; }
}
