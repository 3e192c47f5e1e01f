/*
 * Decides whether a column name written in a parsed SQL query refers to one particular table and,
 * if it does, builds an ExplicitlyUsedColumn recording the name, its source line, position and
 * token text. GetExplicitlyUsedColumn dispatches on the node's kind, and each kind runs its own
 * BelongsToTable check before anything is built. All state comes from the constructor and is only
 * read.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;
using Pelvazo.Text;

namespace ObmeDor.SqlParser.Visitors
{
    public class ColumnNameNodeExplicitlyUsedColumnProvider
    {
        /// <summary>
        /// Compared with EqualsIgnoreCase against a matched column's DatabaseTableName; only
        /// unqualified names are checked against it.
        /// </summary>
        private string m_fromTable;
        /// <summary>
        /// Table names or aliases in scope, compared with EqualsIgnoreCase in both checks.
        /// </summary>
        private IReadOnlyList<string> m_tableAliases;
        private ITableNameProvider m_tableNameProvider;
        private IReadOnlyList<IQueryColumn> m_columns;

        public ColumnNameNodeExplicitlyUsedColumnProvider(string fromTable,
                                                          IReadOnlyList<string> tableAliases,
                                                          ITableNameProvider tableNameProvider,
                                                          IReadOnlyList<IQueryColumn> columns)
        {
            m_fromTable = fromTable;
            m_tableAliases = tableAliases;
            m_tableNameProvider = tableNameProvider;
            m_columns = columns;
        }

        /// <summary>
        /// Returns null when the name does not belong to the table.
        /// </summary>
        public ExplicitlyUsedColumn? GetExplicitlyUsedColumn(IColumnNameNode columnName)
        {
            return columnName.Match(simpleColumnName =>
                                    {
                                        return ExplicitlyUsedColumn(simpleColumnName);
                                    },
                                    qualifiedColumnName =>
                                    {
                                        return ExplicitlyUsedColumn(qualifiedColumnName);
                                    });
        }

        private ExplicitlyUsedColumn? ExplicitlyUsedColumn(SimpleColumnNameNode simpleColumnNameNode)
        {
            if (!BelongsToTable(simpleColumnNameNode))
            {
                return null;
            }

            return new ExplicitlyUsedColumn(simpleColumnNameNode.Name,
                                            simpleColumnNameNode.NameToken.Location.Line,
                                            simpleColumnNameNode.NameToken.Location.Position,
                                            simpleColumnNameNode.NameToken.Text);
        }

        private ExplicitlyUsedColumn? ExplicitlyUsedColumn(QualifiedColumnNameNode qualifiedColumnNameNode)
        {
            if (!BelongsToTable(qualifiedColumnNameNode))
            {
                return null;
            }
            // Unlike the unqualified case, the resolved table name is also passed to the result.
            return new ExplicitlyUsedColumn(qualifiedColumnNameNode.Name,
                                            m_tableNameProvider.GetTableName(qualifiedColumnNameNode.Table),
                                            qualifiedColumnNameNode.NameToken.Location.Line,
                                            qualifiedColumnNameNode.NameToken.Location.Position,
                                            qualifiedColumnNameNode.NameToken.Text);
        }

        private bool BelongsToTable(SimpleColumnNameNode simpleColumnNameNode)
        {
            // An unqualified name matches only a query column without an alias whose Name equals
            // it under EqualsIgnoreCase; a null result rejects the name.
            IQueryColumn? column = m_columns.SingleOrDefaultIfMore(c => c.Name.EqualsIgnoreCase(simpleColumnNameNode.Name) && !c.HasAlias);
            if (column is null)
            {
                return false;
            }

            // The matched column's TableName must appear among the aliases, or the name is
            // rejected.
            if (!m_tableAliases.Contains(column.TableName, (a, b) => a.EqualsIgnoreCase(b)))
            {
                return false;
            }

            // Even with a known alias, the column must come from m_fromTable itself.
            if (!m_fromTable.EqualsIgnoreCase(column.DatabaseTableName))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Qualified names are decided by the qualifier alone; m_columns and m_fromTable are not
        /// consulted.
        /// </summary>
        private bool BelongsToTable(QualifiedColumnNameNode qualifiedColumnNameNode)
        {
            // The null-forgiving operator assumes the provider resolves every qualifier this code
            // receives.
            var tableName = m_tableNameProvider.GetTableName(qualifiedColumnNameNode.Table)!;
            return m_tableAliases.Any(t => t.EqualsIgnoreCase(tableName));
        }
    }
}
