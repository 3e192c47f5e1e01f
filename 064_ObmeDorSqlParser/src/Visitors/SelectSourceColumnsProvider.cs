/*
 * Computes the columns that a FROM source exposes to the query around it, recursing through lists,
 * joins, applies, pivots and subqueries. A table gets its columns from the table column provider.
 * A table-valued function becomes an open set that matches any column. Composite sources are
 * combined with AggregateQueryColumns. In a subquery, each select item is resolved by
 * SelectColumnsProvider against that subquery's own sources, and then the subquery alias is
 * applied so outer references see the alias as the table name.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;

namespace ObmeDor.SqlParser.Visitors
{
    public class SelectSourceColumnsProvider
    {
        private readonly ITableNameProvider tableNameProvider;
        private readonly ITableColumnsProvider tableColumnsProvider;

        public SelectSourceColumnsProvider(ITableNameProvider tableNameProvider, ITableColumnsProvider tableColumnsProvider)
        {
            this.tableNameProvider = tableNameProvider;
            this.tableColumnsProvider = tableColumnsProvider;
        }

        public IQueryColumns GetSelectColumns(ISelectSourceNode selectSourceNode)
        {
            return selectSourceNode.Match(listSelectSource => SelectColumns(listSelectSource),
                                          tableSelectSource => SelectColumns(tableSelectSource),
                                          functionSelectSource => SelectColumns(functionSelectSource),
                                          joinSelectSource => SelectColumns(joinSelectSource),
                                          applySelectSource => SelectColumns(applySelectSource),
                                          pivotSelectSource => SelectColumns(pivotSelectSource),
                                          subquerySelectSource => SelectColumns(subquerySelectSource),
                                          empty => new QueryColumns(Array.Empty<IQueryColumn>()));
        }


        /// <summary>
        /// Handles the query body of a subquery, which is either a union or a plain select.
        /// </summary>
        private IQueryColumns GetSelectColumns(IQueryNode queryNode)
        {
            return queryNode.Match(
                union => SelectColumns(union),
                select => SelectColumns(select));
        }

        private IQueryColumns SelectColumns(UnionNode unionNode)
        {
            // Only the left branch is inspected, so the column names follow the first query of the
            // union.
            return GetSelectColumns(unionNode.Left);
        }

        private IQueryColumns SelectColumns(SelectNode selectNode)
        {
            // Sources are resolved first because the select items refer to them. A fresh provider
            // per select keeps each nested select bound to its own sources.
            var fromColumns = GetSelectColumns(selectNode.Source);
            var selectPartColumnsProvider = new SelectColumnsProvider(fromColumns, tableNameProvider);
            // One column set per target, kept in select-list order.
            return new AggregateQueryColumns(selectNode.Targets.Select(c => selectPartColumnsProvider.GetSelectColumns(c)).ToList());
        }

        private IQueryColumns SelectColumns(ListSelectSourceNode listSelectSourceNode)
        {
            return new AggregateQueryColumns(listSelectSourceNode.SelectSources.Select(t => GetSelectColumns(t)).ToList());
        }

        private IQueryColumns SelectColumns(TableSelectSourceNode tableSelectSourceNode)
        {
            // A non-null alias requalifies every column with that alias, while a null alias leaves
            // the table's own names.
            return tableColumnsProvider.GetTableColumns(tableSelectSourceNode.Table)
                                       .ApplyAlias(tableSelectSourceNode.Alias);
        }

        private static IQueryColumns SelectColumns(FunctionSelectSourceNode functionSelectSourceNode)
        {
            // With no alias the any-column flag stays true. With alias "f" it becomes the open
            // table "f", as traced in QueryColumns.ApplyAlias.
            return new QueryColumns(true).ApplyAlias(functionSelectSourceNode.Alias);
        }

        private IQueryColumns SelectColumns(JoinSelectSourceNode joinSelectSourceNode)
        {
            // The join condition plays no part; if either side matches any column, the combined
            // lists read empty.
            return new AggregateQueryColumns(GetSelectColumns(joinSelectSourceNode.Left),
                                             GetSelectColumns(joinSelectSourceNode.Right));
        }

        private IQueryColumns SelectColumns(ApplySelectSourceNode applySelectSourceNode)
        {
            // Both sides are combined just as for a join.
            return new AggregateQueryColumns(GetSelectColumns(applySelectSourceNode.Left),
                                             GetSelectColumns(applySelectSourceNode.Right));
        }

        private IQueryColumns SelectColumns(PivotSelectSourceNode pivotSelectSourceNode)
        {
            // Each pivot list value becomes a new column with no table.
            var pivotCols = new QueryColumns(pivotSelectSourceNode.PivotList.Select(c => new QueryColumn(c.Name)).ToList(), null);
            // The aggregated and pivoted columns are removed because pivoting uses them up. Except
            // runs before the alias is applied, matching by the names the source shows.
            return new AggregateQueryColumns(GetSelectColumns(pivotSelectSourceNode.Source), pivotCols)
                                        .Except(new string[]
                                                {
                                                    pivotSelectSourceNode.AggregatedColumn.Name,
                                                    pivotSelectSourceNode.PivotedColumn.Name
                                                })
                                        .ApplyAlias(pivotSelectSourceNode.Alias);
        }

        private IQueryColumns SelectColumns(SubQuerySelectSourceNode subQuerySelectSourceNode)
        {
            // The subquery alias replaces the table names of every result column.
            return GetSelectColumns(subQuerySelectSourceNode.InnerQuery).ApplyAlias(subQuerySelectSourceNode.Alias);
        }
    }
}
