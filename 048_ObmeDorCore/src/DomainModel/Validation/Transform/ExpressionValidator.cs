/*
 * Checks that every column named in a parsed SQL expression exists among the query's available
 * columns, and returns one message per problem found. The two public entry points share one
 * recursive dispatcher that walks the expression tree by node kind. Function and list nodes
 * recurse into their child expressions. Column nodes are checked against the injected query
 * columns, and sub-selects are handed to a new select-source validator built from the same three
 * providers. A nullable message travels down the recursion: when it is set, any aggregate function
 * found is reported with it, which is how aggregates get banned in a given context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;
using ObmeDor.SqlParser.Visitors;

using static Pelvazo.Text.StringExtensions;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Validates columns found in a Data Send Column definition's Expression.
    /// </summary>
    /// <seealso cref="IExpressionValidator"/>
    public class ExpressionValidator : IExpressionValidator
    {
        /// <summary>
        /// Shared with every sub-select validator this class creates, so nested selects see the
        /// same column and table data.
        /// </summary>
        private readonly IQueryColumns queryColumns;
        private readonly ITableNameProvider tableNameProvider;
        private readonly ITableColumnsProvider tableColumnsProvider;

        public ExpressionValidator(IQueryColumns queryColumns, ITableNameProvider tableNameProvider, ITableColumnsProvider tableColumnsProvider)
        {
            this.queryColumns = queryColumns;
            this.tableNameProvider = tableNameProvider;
            this.tableColumnsProvider = tableColumnsProvider;
        }

        /// <summary>
        /// The message is null here, so top-level aggregates are allowed; an aggregate nested
        /// inside another aggregate is still reported.
        /// </summary>
        public IReadOnlyList<IValidationMessage> ValidateExpression(IExpressionNode expressionNode) =>
            ValidateExpression(expressionNode, aggregateExpressionMessage: null);

        /// <summary>
        /// Any aggregate function anywhere in the tree, except inside a sub-select, is reported
        /// with the given message at its location.
        /// </summary>
        public IReadOnlyList<IValidationMessage> ValidateExpressionNoAggregates(IExpressionNode expressionNode, string aggregateExpressionMessage) =>
            ValidateExpression(expressionNode, aggregateExpressionMessage);

        /// <summary>
        /// Empty nodes yield no messages. Sub-selects drop the aggregate message, so aggregates
        /// inside them are checked afresh.
        /// </summary>
        private IReadOnlyList<IValidationMessage> ValidateExpression(IExpressionNode expressionNode, string? aggregateExpressionMessage) =>
            expressionNode.Match(
                simpleColumnName =>
                    Validate(simpleColumnName),
                qualifiedColumnName =>
                    Validate(qualifiedColumnName),
                count =>
                    Validate(count, aggregateExpressionMessage),
                aggregateFunction =>
                    Validate(aggregateFunction, aggregateExpressionMessage),
                rankingFunction =>
                    Validate(rankingFunction, aggregateExpressionMessage),
                nonDeterministicFunction =>
                    Validate(nonDeterministicFunction, aggregateExpressionMessage),
                subSelect =>
                    Validate(subSelect),
                expressionList =>
                    Validate(expressionList, aggregateExpressionMessage),
                empty =>
                    Array.Empty<IValidationMessage>());

        /// <summary>
        /// An unqualified name fails only when the query does not match any column, no table
        /// exposes all its columns, and no known column has that name, compared case-insensitively.
        /// A single table with any-columns therefore accepts every unqualified name.
        /// </summary>
        private IReadOnlyList<IValidationMessage> Validate(SimpleColumnNameNode columnNameNode)
        {
            var matchAnyTable = queryColumns.MatchAnyColumn;
            var tables = queryColumns.TablesWithAnyColumns;
            var columns = queryColumns.Columns;

            var unmatchedColumn =
                !matchAnyTable
                && tables.None()
                && columns.None(c => c.Name.EqualsIgnoreCase(columnNameNode.Name));

            if (unmatchedColumn)
                return new[]
                {
                    new ValidationMessage(
                        ValidationCodeText.Sql_Error_ColumnDoesntExist.FormatWith(columnNameNode.Name),
                        columnNameNode.Location)
                };

            return Array.Empty<IValidationMessage>();
        }

        /// <summary>
        /// The table part is first resolved through the table name provider. The column then passes
        /// if that table exposes all its columns, or a known column matches both name and resolved
        /// table. Both comparisons ignore case.
        /// </summary>
        private IReadOnlyList<IValidationMessage> Validate(QualifiedColumnNameNode columnNameNode)
        {
            var resolvedTableName = tableNameProvider.GetTableName(columnNameNode.Table);

            var matchAnyTable = queryColumns.MatchAnyColumn;
            var tables = queryColumns.TablesWithAnyColumns;
            var columns = queryColumns.Columns;

            var unmatchedColumn =
                !matchAnyTable
                && tables.None(t => t.EqualsIgnoreCase(resolvedTableName))
                && columns.None(c => c.Name.EqualsIgnoreCase(columnNameNode.Name)
                    && c.TableName.EqualsIgnoreCase(resolvedTableName));

            if (unmatchedColumn)
                return new[]
                {
                    new ValidationMessage(
                        ValidationCodeText.Sql_Error_ColumnDoesntExist.FormatWith(columnNameNode.Name),
                        columnNameNode.Location)
                };

            return Array.Empty<IValidationMessage>();
        }

        /// <summary>
        /// Messages from every element are concatenated in order, so an empty list yields no
        /// messages.
        /// </summary>
        private IReadOnlyList<IValidationMessage> Validate(ExpressionListNode expressionListNode, string? aggregateExpressionMessage) =>
            expressionListNode.Expressions
                .SelectMany(e => ValidateExpression(e, aggregateExpressionMessage))
                .ToList();

        /// <summary>
        /// Only aggregate function nodes emit the aggregate message. Count, ranking and
        /// non-deterministic nodes just pass it on to their children.
        /// </summary>
        private IReadOnlyList<IValidationMessage> Validate(AggregateFunctionNode aggregateFunctionNode, string? aggregateExpressionMessage)
        {
            if (aggregateExpressionMessage != null)
            {
                // The error comes first, then the children are validated through the one-argument
                // overload with a null message, so aggregates nested under this reported one are
                // not reported again.
                var error = new ValidationMessage(
                    aggregateExpressionMessage,
                    aggregateFunctionNode.Location);
                return new[] { error }
                    .Concat(aggregateFunctionNode.Expressions.SelectMany(ValidateExpression))
                    .ToList();
            }

            // With aggregates allowed, children are checked with the nested-aggregation message.
            // For SUM(MAX(x)), SUM passes and MAX is reported.
            return aggregateFunctionNode.Expressions
                .SelectMany(e => ValidateExpression(e, ValidationCodeText.Sql_Error_AggregationInsideOtherAggregation))
                .ToList();
        }

        private IReadOnlyList<IValidationMessage> Validate(RankingFunctionNode rankingFunctionNode, string? aggregateExpressionMessage) =>
            rankingFunctionNode.Expressions
                .SelectMany(e => ValidateExpression(e, aggregateExpressionMessage))
                .ToList();

        private IReadOnlyList<IValidationMessage> Validate(NonDeterministicFunctionNode nonDeterministicFunctionNode, string? aggregateExpressionMessage) =>
            nonDeterministicFunctionNode.Expressions
                .SelectMany(e => ValidateExpression(e, aggregateExpressionMessage))
                .ToList();

        private IReadOnlyList<IValidationMessage> Validate(CountNode countNode, string? aggregateExpressionMessage) =>
            countNode.Expressions
                .SelectMany(e => ValidateExpression(e, aggregateExpressionMessage))
                .ToList();

        /// <summary>
        /// The sub-select is validated as a whole select source and its messages are returned
        /// unchanged.
        /// </summary>
        private IReadOnlyList<IValidationMessage> Validate(SubSelectNode subSelectNode) =>
            new SelectSourceValidator(queryColumns, tableNameProvider, tableColumnsProvider)
                .ValidateSelectSource(subSelectNode.Select);
    }
}
