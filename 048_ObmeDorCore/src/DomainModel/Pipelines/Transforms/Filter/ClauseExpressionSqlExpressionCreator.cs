/*
 * Turns a filter or flexible-relationship clause operand into a SQL expression node. Column
 * operands go to the column creator, and literal operands go to the literal creator. Parameter
 * operands are looked up by name and then built as a literal from the resolved value. The three
 * public overloads differ only in which clause family they accept and whether the data type may be
 * null. A null data type is passed on for columns but rejected for literals and parameters, and a
 * parameter that cannot be resolved raises ParameterNotFoundException.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

public class ClauseExpressionSqlExpressionCreator
{
    private readonly IColumnReferenceQColumnCreator columnReferenceQColumnCreator;
    private readonly LiteralClauseExpressionCreator literalClauseExpressionCreator;
    private readonly IParameterResolver parameterResolver;

    public ClauseExpressionSqlExpressionCreator(IColumnReferenceQColumnCreator columnReferenceQColumnCreator,
                                                LiteralClauseExpressionCreator literalClauseExpressionCreator,
                                                IParameterResolver parameterResolver)
    {
        this.columnReferenceQColumnCreator = columnReferenceQColumnCreator;
        this.literalClauseExpressionCreator = literalClauseExpressionCreator;
        this.parameterResolver = parameterResolver;
    }

    public IExpression CreateExpression(IFilterClauseExpression expression, DataType clauseDataType) =>
        expression.Match(column => CreateForColumn(column.Column, clauseDataType),
                         literal => CreateForLiteral(literal.Value, clauseDataType),
                         parameter => CreateForParameter(parameter.Name, clauseDataType));

    /// <summary>
    /// The data type may be null here. The literal and parameter branches throw
    /// InvalidOperationException only when they are the branch chosen, so a null type with a column
    /// operand does not throw at this point.
    /// </summary>
    public IExpression CreateExpression(IFlexibleRelationshipForeignKeyClauseExpression expression, DataType? clauseDataType) =>
        expression.Match(column => CreateForColumn(column.Column, clauseDataType),
                         literal => CreateForLiteral(literal.Value, clauseDataType ?? throw new InvalidOperationException("a data type must be specified")),
                         parameter => CreateForParameter(parameter.Name, clauseDataType ?? throw new InvalidOperationException("a data type must be specified")));

    /// <summary>
    /// Same null rule as the foreign key overload above, applied to primary key operands.
    /// </summary>
    public IExpression CreateExpression(IFlexibleRelationshipPrimaryKeyClauseExpression expression, DataType? clauseDataType) =>
        expression.Match(column => CreateForColumn(column.Column, clauseDataType),
                         literal => CreateForLiteral(literal.Value, clauseDataType ?? throw new InvalidOperationException("a data type must be specified")),
                         parameter => CreateForParameter(parameter.Name, clauseDataType ?? throw new InvalidOperationException("a data type must be specified")));

    private IExpression CreateForColumn(IColumnReference column, DataType clauseDataType) =>
        columnReferenceQColumnCreator.CreateQColumnForFilter(column, clauseDataType);

    private IExpression CreateForLiteral(string literalValue, DataType clauseDataType) =>
        literalClauseExpressionCreator.CreateQLiteral(literalValue, clauseDataType);

    /// <summary>
    /// The resolved parameter's Value goes through the same literal creator as an inline literal,
    /// so a parameter behaves exactly like a literal typed by the clause. The exception handed to
    /// OrThrow carries the parameter name as a string.
    /// </summary>
    private IExpression CreateForParameter(ParameterName parameter, DataType clauseDataType) =>
        parameterResolver.Resolve(parameter)
                         .Select(p => literalClauseExpressionCreator.CreateQLiteral(p.Value, clauseDataType))
                         .OrThrow(new ParameterNotFoundException((string)parameter));
}
