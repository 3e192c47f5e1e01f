/*
 * Translates a loader filter tree into the data-source filter model for one source schema. Convert
 * walks each group, sends leaf clauses to ConvertClause and nested groups back to itself, and
 * drops children that come back null, so clauses that do not fit the schema disappear silently.
 * Each clause is classified by its operator, and its value expression (a column, a literal or a
 * parameter) becomes an operand whose invariant string values are converted to the data type they
 * need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using Pelvazo.Text;
using Pelvazo.Utilities;
using LogicalOperator = ObmeDor.DataSource.Filter.LogicalOperator;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

public class LoaderToSourceFilterConverter
{
    private readonly IParameterResolver parameterResolver;
    private readonly ISourceSchema sourceSchema;
    private readonly IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter;
    private readonly IInClauseExpressionValueSplitter inClauseExpressionValueSplitter;
    private readonly IParameterListValueProvider parameterListValueProvider;

    public LoaderToSourceFilterConverter(IParameterResolver parameterResolver, ISourceSchema sourceSchema, IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter, IInClauseExpressionValueSplitter inClauseExpressionValueSplitter, IParameterListValueProvider parameterListValueProvider)
    {
        this.parameterResolver = parameterResolver;
        this.sourceSchema = sourceSchema;
        this.invariantStringToSourceDataTypeConverter = invariantStringToSourceDataTypeConverter;
        this.inClauseExpressionValueSplitter = inClauseExpressionValueSplitter;
        this.parameterListValueProvider = parameterListValueProvider;
    }

    public ObmeDor.DataSource.Filter.ClauseGroup<IClause> Convert(IMutableClauseGroup<LoaderClause> clauseGroup)
    {
        // Pruned clauses return null and are filtered out here. For example, (A = 1 AND B = C)
        // where C is not in the schema becomes (A = 1). A nested group whose children are all
        // pruned stays as an empty group.
        IEnumerable<IFilterNode<IClause>> placeHolderClauses = clauseGroup.Children.Select(child => child.Match(ConvertClause, Convert)).NotNull();

        // The operator is mapped by enum member name, so both LogicalOperator enums must keep
        // matching names.
        return new ObmeDor.DataSource.Filter.ClauseGroup<IClause>(clauseGroup.LogicalOperator.ConvertByName<LogicalOperator>(), placeHolderClauses.ToList());
    }

    private IFilterNode<IClause> ConvertClause(LoaderClause clause)
    {
        if (!IsValueExpressionValidForSchema(clause, sourceSchema))
        {
            return null;
        }

        return sourceSchema.GetColumn(clause.ColumnName).Safe(column => ConvertClause(clause, column));
    }

    /// <summary>
    /// Perform a basic intersect pruning check i.e. does any column referenced in the value expressions
    /// of this clause exist on the supplied schema. 
    /// </summary>
    private static bool IsValueExpressionValidForSchema(LoaderClause clause, ISourceSchema schema)
    {
        // Only column references are checked. Literals, parameters and a null value expression
        // (such as an IS NULL test) always pass.
        return clause.ValueExpression?.Match(column => schema.HasColumn(column.ColumnName), literal => true, parameter => true) ?? true;
    }

    private IClause ConvertClause(LoaderClause clause, SourceSchemaColumn sourceColumn)
    {
        // The branches are tested in order and the first match wins; any operator that matches
        // none of them is treated as a comparison.
        if (clause.Operator.IsBinaryStringOperator())
        {
            return new SubstringClause(sourceColumn.Name, clause.Not, clause.Operator.ConvertByName<SubstringOperator>(), SubstringOption(clause.ValueExpression));
        }
        else if (clause.Operator.IsUnaryStringOperator())
        {
            return new UnaryStringClause(sourceColumn.Name, clause.Not, clause.Operator.ConvertByName<UnaryStringOperator>());
        }
        else if (clause.Operator.IsUnary())
        {
            // IsNullClause takes no Not flag, so the negation is folded into the flag computed by
            // GetIsNotNull.
            return new IsNullClause(sourceColumn.Name, sourceColumn.DataType, GetIsNotNull(clause));
        }
        else if (clause.Operator == OperatorType.In)
        {
            return new InClause(sourceColumn.Name, sourceColumn.DataType, clause.Not, InValueOption(clause.ValueExpression, sourceColumn));
        }
        else
        {
            return new ComparisonClause(sourceColumn.Name, sourceColumn.DataType, clause.Not, clause.Operator.ConvertByName<ComparisonOperator>(), ComparisonOption(clause.ValueExpression, sourceColumn));
        }
    }

    private static bool GetIsNotNull(LoaderClause clause)
    {
        bool isNotNull = clause.Operator == OperatorType.IsNotNull;

        // For example, IsNull with Not gives true (is not null), and IsNotNull with Not gives
        // false.
        return clause.Not ? !isNotNull : isNotNull;
    }

    private ISubstring SubstringOption(ILoaderClauseExpression expression)
    {
        // Literal and parameter values are converted as strings whatever the column's type. A
        // column reference takes its data type from the referenced column, and an unknown
        // parameter throws ParameterNotFoundException.
        return expression.Match<ISubstring>(
            column => new FromColumnSubstring(column.ColumnName, sourceSchema.GetColumn(column.ColumnName).DataType),
            literal => new LiteralSubstring(ConvertValue(literal.Value).Value),
            parameter => parameterResolver.Resolve(parameter.Name).Select(p => p.Value).Select(p => new LiteralSubstring(ConvertValue(p).Value)).OrThrow(new ParameterNotFoundException(parameter.Name)));
    }

    private IEnumerable<ISourceValue> InValueOption(ILoaderClauseExpression expression, SourceSchemaColumn sourceColumn)
    {
        // A column reference is rejected. A literal is split into items, each converted to the
        // column's type lazily when the sequence is enumerated. An unresolved parameter gives an
        // empty list instead of throwing.
        return expression.Match<IEnumerable<ISourceValue>>(
            column => throw new InvalidOperationException(),
            literal => inClauseExpressionValueSplitter.SplitExpressionValue(literal.Value).Select(invariantValue => invariantStringToSourceDataTypeConverter.ConvertValue(sourceColumn.DataType, invariantValue)),
            parameter => parameterResolver.Resolve(parameter.Name).Select(p => parameterListValueProvider.GetValues(p).Select(invariantValue => invariantStringToSourceDataTypeConverter.ConvertValue(sourceColumn.DataType, invariantValue))).Or(Enumerable.Empty<ISourceValue>));
    }

    private IOperand ComparisonOption(ILoaderClauseExpression expression, SourceSchemaColumn sourceColumn)
    {
        // Literals and parameter values are converted to the filtered column's data type, and an
        // unresolved parameter throws ParameterNotFoundException.
        return expression.Match(
            column => new ColumnOperand(column.ColumnName) as IOperand,
            literal => new LiteralOperand(ConvertValue(literal.Value, sourceColumn)),
            parameter => parameterResolver.Resolve(parameter.Name).Select(p => p.Value).Select(p => new LiteralOperand(ConvertValue(p, sourceColumn))).OrThrow(new ParameterNotFoundException(parameter.Name)));
    }

    private StringSourceValue ConvertValue(string invariantValue)
    {
        return invariantStringToSourceDataTypeConverter.ConvertValue(invariantValue);
    }

    private ISourceValue ConvertValue(string invariantValue, SourceSchemaColumn sourceColumn)
    {
        return invariantStringToSourceDataTypeConverter.ConvertValue(sourceColumn.DataType, invariantValue);
    }
}
