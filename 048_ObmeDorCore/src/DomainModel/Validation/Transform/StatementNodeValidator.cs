/*
 * Validates a parsed SQL statement that may have WITH clauses and returns every message as one
 * list. Each CTE's query is checked with column lookup that also knows that CTE's own columns. The
 * main query is checked with lookup that knows every CTE. CTE names that are used more than once
 * produce an error. Column lookups go through CteAwareTableColumnsProvider, which resolves bare
 * identifiers to CTE columns first and otherwise asks the injected provider.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public class StatementNodeValidator
    {
        private readonly ITableNameProvider tableNameProvider;
        private readonly ITableColumnsProvider columnsProvider;

        public StatementNodeValidator(ITableNameProvider tableNameProvider, ITableColumnsProvider columnsProvider)
        {
            this.tableNameProvider = tableNameProvider;
            this.columnsProvider = columnsProvider;
        }

        public IReadOnlyList<IValidationMessage> Validate(StatementNode statement)
        {
            // Maps each CTE name to its declared columns so the main query can read columns of any
            // CTE.
            CteAwareTableColumnsProvider cteAwareColumnsProvider = new(
                this.columnsProvider,
                statement.With.ToDictionarySafe(
                    w => w.TableName, CteColumns));

            // Output order is CTE query messages in declaration order, then main query messages,
            // then duplicate-name errors.
            return statement.With.SelectMany(ValidateWith)
                .Concat(new SelectSourceValidator(this.tableNameProvider, cteAwareColumnsProvider).ValidateSelectSource(statement.Query))
                .Concat(DuplicateWithNamesErrors(statement.With))
                .ToList();
        }

        /// <summary>
        /// Gives one error per repeated name, placed at the second occurrence. For example, three
        /// CTEs named x give a single error at the second x.
        /// </summary>
        private static IEnumerable<IValidationMessage> DuplicateWithNamesErrors(IReadOnlyList<WithNode> withNodes)
        {
            return withNodes
                .GroupBy(w => w.TableName)
                .Where(g => !g.IsSingular())
                .Select(g => new ValidationMessage(
                    ValidationCodeText.Sql_Error_DuplicateCteNames,
                    g.Skip(1).First().Location));
        }

        /// <summary>
        /// Only this CTE's own name is added, so a reference to another CTE from inside this query
        /// falls through to the injected provider.
        /// </summary>
        private IReadOnlyList<IValidationMessage> ValidateWith(WithNode withNode)
        {
            CteAwareTableColumnsProvider cteAwareColumnsProvider = new(
                this.columnsProvider,
                new Dictionary<string, IQueryColumns> { { withNode.TableName, CteColumns(withNode) } });

            return new SelectSourceValidator(this.tableNameProvider, cteAwareColumnsProvider).ValidateSelectSource(withNode.Query);
        }

        /// <summary>
        /// Columns come from the names in the CTE's declared column list, not from its query's
        /// select list.
        /// </summary>
        private static IQueryColumns CteColumns(WithNode withNode) =>
            new QueryColumns(withNode.Columns.Names.Select(n => new QueryColumn(n)).ToList());

        private class CteAwareTableColumnsProvider : ITableColumnsProvider
        {
            private readonly ITableColumnsProvider inner;
            private readonly IDictionary<string, IQueryColumns> cteTables;

            public CteAwareTableColumnsProvider(ITableColumnsProvider inner, IDictionary<string, IQueryColumns> cteTables)
            {
                this.inner = inner;
                this.cteTables = cteTables;
            }

            /// <summary>
            /// Only a bare identifier can match a CTE. Qualified, in-table and pipeline table nodes
            /// always go to the inner provider.
            /// </summary>
            public IQueryColumns GetTableColumns(ITableNode table) =>
                table.Match(
                    identifier => this.GetColumns(identifier),
                    qualifiedTableName => this.inner.GetTableColumns(qualifiedTableName),
                    inTable => this.inner.GetTableColumns(inTable),
                    pipelineTable => this.inner.GetTableColumns(pipelineTable));

            /// <summary>
            /// When Get yields null for the identifier's value, the inner provider answers instead.
            /// </summary>
            private IQueryColumns GetColumns(IdentifierNode identifierNode) =>
                this.cteTables.Get(identifierNode.Value) ?? this.inner.GetTableColumns(identifierNode);
        }
    }
}
