/*
 * Turns one filter Clause into a SQL graph constraint. Create builds the inner constraint from the
 * clause operator and then wraps it in a QNotConstraint when the clause is negated. Null, not-null
 * and empty checks test the clause column directly, and HasValue is built from two of them.
 * Contains, StartsWith and EndsWith pair the column with a string condition taken from a column,
 * literal or parameter. In and the plain comparisons go through helper creators that type the
 * value by the filtered column's schema data type. Every column reference comes from the one
 * ColumnReferenceQColumnCreator that the constructor builds from the parent table and the schema.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

public class FilterConstraintFactory : IConstraintFactory<Clause>
{
    private readonly IPipelineTableSchema schema;
    private readonly IParameterResolver parameterResolver;
    private readonly IParameterListValueProvider parameterListValueProvider;
    private readonly LiteralClauseExpressionCreator literalClauseExpressionCreator;
    /// <summary>
    /// Bound to the parent table passed to the constructor, so every QColumn this factory produces
    /// refers to that table.
    /// </summary>
    private readonly ColumnReferenceQColumnCreator _localColumnReferenceQColumnCreator;

    public FilterConstraintFactory(
        IPipelineTableSchema schema,
        IParameterResolver parameterResolver,
        IParameterListValueProvider parameterListValueProvider,
        LiteralClauseExpressionCreator literalClauseExpressionCreator,
        ISelectSource parentTable)
    {
        this.schema = schema;
        this.parameterResolver = parameterResolver;
        this.parameterListValueProvider = parameterListValueProvider;
        this.literalClauseExpressionCreator = literalClauseExpressionCreator;

        this._localColumnReferenceQColumnCreator =
            new ColumnReferenceQColumnCreator(parentTable, this.schema);
    }

    public IConstraint Create(Clause clause)
    {
        var constraint = CreateConstraint(clause);

        // Negation is applied on top of the operator's constraint. For example, Not with IsNull
        // yields NOT (col IS NULL), and Not with HasValue yields a double NOT.
        return clause.Not
            ? new QNotConstraint(constraint)
            : constraint;
    }

    private IConstraint CreateConstraint(Clause clause)
    {
        switch (clause.Operator)
        {
            case OperatorType.IsNull:
                return CreateIsNullConstraint(clause);

            case OperatorType.IsNotNull:
                return CreateIsNotNullConstraint(clause);

            case OperatorType.IsEmpty:
                return CreateIsEmptyConstraint(clause);

            case OperatorType.HasValue:
                // HasValue is NOT (IsNull OR IsEmpty). A row holding '' makes IsEmpty true, the OR
                // true and the result false. A NULL row is excluded the same way through IsNull.
                var isNullConstraint = CreateIsNullConstraint(clause);
                var isEmptyConstraint = CreateIsEmptyConstraint(clause);

                var hasValueConstraint = new QNotConstraint(
                    new QCompositeConstraint(
                        new[] {isNullConstraint, isEmptyConstraint},
                        CompositeConstraintOperator.Or));

                return hasValueConstraint;

            case OperatorType.Contains:
                // The string operators take the column without a data type, unlike the default
                // comparison path below.
                return new QContainsConstraint(CreateQColumn(clause), CreateQStringCondition(clause));

            case OperatorType.StartsWith:
                return new QStartsWithConstraint(CreateQColumn(clause), CreateQStringCondition(clause));

            case OperatorType.EndsWith:
                return new QEndsWithConstraint(CreateQColumn(clause), CreateQStringCondition(clause));

            case OperatorType.In:
                return CreateInConstraint(clause);

            default:
                // The filtered column's data type types the value expression. The value column's
                // type, set only when the value is another column, is passed in when the filtered
                // column is built. Operators with no mapping in CreateConstraintOperator end in
                // NotImplementedException.
                var (dataType, valueDataType) = GetDataTypes(clause);

                var creator = new ClauseExpressionSqlExpressionCreator(
                    _localColumnReferenceQColumnCreator,
                    literalClauseExpressionCreator,
                    parameterResolver);

                return new QTwoExpressionConstraint(
                    _localColumnReferenceQColumnCreator.CreateQColumnForFilter(clause.Column, valueDataType),
                    CreateConstraintOperator(clause.Operator),
                    creator.CreateExpression(clause.ValueExpression, dataType));
        }
    }

    /// <summary>
    /// Returns the resolved filter column's data type and, as the second item, the data type of the
    /// value column. The second item is null when ValueExpression is null or is a literal or
    /// parameter, since both of those branches yield no column.
    /// </summary>
    private (DataType, DataType?) GetDataTypes(Clause clause)
    {
        var column = clause.Column.Resolve(schema);

        var valueColumn = clause.ValueExpression?.Match(
            column => column.Column.Resolve(schema),
            _ => default(IColumn),
            _ => default(IColumn));

        return (column.DataType, valueColumn?.DataType);
    }

    private IConstraint CreateIsNullConstraint(Clause clause)
    {
        return new QNullConstraint(_localColumnReferenceQColumnCreator.CreateQColumn(clause.Column), NullConstraintOperator.IsNull);
    }

    private IConstraint CreateIsNotNullConstraint(Clause clause)
    {
        return new QNullConstraint(_localColumnReferenceQColumnCreator.CreateQColumn(clause.Column), NullConstraintOperator.IsNotNull);
    }

    private IConstraint CreateIsEmptyConstraint(Clause clause)
    {
        // Compares the column to the empty-string literal with Equal. A NULL value does not match
        // this test, which is why HasValue also adds IsNull.
        return new QTwoExpressionConstraint(
            _localColumnReferenceQColumnCreator.CreateQColumn(clause.Column),
            ConstraintOperator.Equal,
            QLiteral.EmptyString);
    }

    private IExpression CreateQColumn(Clause clause)
    {
        return _localColumnReferenceQColumnCreator.CreateQColumn(clause.Column);
    }

    private QStringCondition CreateQStringCondition(Clause clause)
    {
        // ValueExpression is matched with no null check here, unlike in GetDataTypes. Each of its
        // three kinds maps to one string-condition builder.
        return clause.ValueExpression
            .Match(
                column => CreateColumnStringCondition(column),
                literal => CreateLiteralStringCondition(literal),
                parameter => CreateParameterStringCondition(parameter));
    }

    private QStringCondition CreateColumnStringCondition(FilterColumnClauseExpression expression)
    {
        // The column goes through the shared column creator, like the other paths.
        return expression.Column.Resolve(schema)
                   .Maybe(c =>
                   {
                       return new QStringColumnCondition(_localColumnReferenceQColumnCreator.CreateQColumn(expression.Column));
                   }).OrThrow(
                       new InvalidOperationException(
                           $"Cannot filter column with Id {expression.Column.ColumnId?.Value}: column not found"));
    }

    private static QStringCondition CreateLiteralStringCondition(FilterLiteralClauseExpression expression)
    {
        return new QStringValueCondition(expression.Value);
    }

    private QStringCondition CreateParameterStringCondition(FilterParameterClauseExpression expression)
    {
        // The parameter is looked up by name, and its value becomes a plain string value
        // condition. An unknown name throws ParameterNotFoundException.
        var parameter = parameterResolver.Resolve(expression.Name);
        return parameter.Select(p => new QStringValueCondition(p.Value))
            .OrThrow(
                new ParameterNotFoundException(
                    (string) expression.Name));
    }

    private QInConstraint CreateInConstraint(Clause clause)
    {
        // Only the filtered column's data type is used. The In values are typed by it, whatever
        // kind of value expression they come from.
        var dataType = GetDataTypes(clause).Item1;
        var qColumn = _localColumnReferenceQColumnCreator.CreateQColumn(clause.Column);
        var values = new ClauseExpressionQInValuesProvider(_localColumnReferenceQColumnCreator, parameterResolver, parameterListValueProvider)
            .GetInValueExpressions(clause.ValueExpression, dataType);

        return new QInConstraint(qColumn, values);
    }

    /// <summary>
    /// Maps the five comparison operators one to one. Any other operator reaching the default
    /// branch of CreateConstraint throws here.
    /// </summary>
    private static ConstraintOperator CreateConstraintOperator(OperatorType clauseOperator)
    {
        return clauseOperator switch
        {
            OperatorType.Equal=> ConstraintOperator.Equal,
            OperatorType.GreaterThan => ConstraintOperator.GreaterThan,
            OperatorType.GreaterThanOrEqual => ConstraintOperator.GreaterThanOrEqual,
            OperatorType.LessThan => ConstraintOperator.LessThan,
            OperatorType.LessThanOrEqual => ConstraintOperator.LessThanOrEqual,
            _ => throw new NotImplementedException($"Filter constraint not implemented: {clauseOperator}")
        };
    }
}
