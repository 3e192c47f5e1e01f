/*
 * Turns insert, insert-from-select, update, delete, truncate and create-table statement models
 * into SQL text. Dialect details are left to subclasses: the insert table hint, data type and
 * collation names, constraint and columnstore clauses, and an indented copy of the generator.
 * Table, column and expression text comes from the shared WarehouseQuerySqlGenerator. WITH clauses
 * collected from a statement are emitted ahead of it, since CTEs must precede the statement that
 * uses them.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;

namespace ObmeDor.Warehouse {
    public abstract class SqlCommonModifySqlGenerator : IModifySqlGenerator {
        private readonly WarehouseQuerySqlGenerator _querySqlGenerator;

        /// <summary>
        /// Returns a generator whose NewLine is used inside SET lists and table definitions, so
        /// those lines break differently from the statement's own lines.
        /// </summary>
        protected abstract SqlCommonModifySqlGenerator Indented();
        protected virtual string NewLine => "\r\n";

        protected abstract string InsertTableHint { get; }
        protected abstract IDataTypeNameGenerator DataTypeNameGenerator { get; }
        protected abstract ICollationNameGenerator CollationNameGenerator { get; }

        protected abstract string GenerateUniqueConstraint(WarehouseTableUniqueConstraint constraint);
        protected abstract string GeneratePrimaryKeyConstraintForCreate(IEnumerable<WarehouseTableColumn> keyColumns, bool primaryKeyIsClustered);
        protected abstract string GenerateColumnStoreIndexForCreate(bool isColumnStore);

        protected SqlCommonModifySqlGenerator(WarehouseQuerySqlGenerator querySqlGenerator) {
            _querySqlGenerator = querySqlGenerator;
        }

        /// <summary>
        /// Writes a single-row insert. For columns a and b with values 1 and 'x', the text is
        /// INSERT INTO table (a, b), a line break, then VALUES (1, 'x').
        /// </summary>
        public string GenerateSql(QInsert sqlInsert) =>
            "INSERT INTO " + _querySqlGenerator.GenerateSql(sqlInsert.Table) +
            " " + GenerateInsertColumnsSql(sqlInsert.Columns) +
            NewLine +
            "VALUES " + GenerateInsertValuesSql(sqlInsert);

        public string GenerateSql(QInsertFromSelect sqlInsertFromSelect) {
            var sql = string.Empty;

            var withStatements = sqlInsertFromSelect.Select.CollectWithStatements().NullIfEmpty();
            if (withStatements != null) {
                sql += GenerateWiths(withStatements);
            }

            // InsertTableHint is appended straight after the table name with no space, so a hint
            // must bring its own leading space, or be empty for none.
            sql += "INSERT INTO " + _querySqlGenerator.GenerateSql(sqlInsertFromSelect.Table) + InsertTableHint;
            sql += " " + GenerateInsertColumnsSql(sqlInsertFromSelect.Select.Columns);
            sql += NewLine + sqlInsertFromSelect.Select.GenerateSelectSourceSql(_querySqlGenerator);
            return sql;
        }

        public string GenerateSql(QUpdate sqlUpdate) {
            var sql = string.Empty;

            var withStatements = sqlUpdate.CollectWithStatements().NullIfEmpty();
            if (withStatements != null) {
                sql += GenerateWiths(withStatements);
            }

            var tableName = _querySqlGenerator.GenerateSql(sqlUpdate.Table);
            sql += "UPDATE " + tableName;
            // The SET assignments are generated by the indented instance, so their line breaks use
            // its NewLine, while SET, FROM and WHERE use this instance's.
            var indented = Indented();
            sql += NewLine + "SET";
            sql += indented.NewLine + indented.GenerateUpdateColumnsSql(sqlUpdate);
            // With joins, the T-SQL UPDATE ... FROM form is used, repeating the target table with
            // its alias in FROM. Join SQL is concatenated with no separator, so each join's text
            // must carry its own spacing.
            if (sqlUpdate.JoinStatements.Any()) {
                sql += NewLine + "FROM " + _querySqlGenerator.GenerateSqlWithAlias(sqlUpdate.Table);
                sql += sqlUpdate.JoinStatements.Select(_querySqlGenerator.GenerateSql).Join("");
            }

            if (sqlUpdate.Constraints.Any()) {
                sql += NewLine + _querySqlGenerator.GenerateWhereSql(sqlUpdate.Constraints);
            }

            return sql;
        }

        public string GenerateSql(QDelete sqlDelete) {
            var sql = string.Empty;

            var withStatements = sqlDelete.CollectWithStatements().NullIfEmpty();
            if (withStatements != null) {
                sql += GenerateWiths(withStatements);
            }

            var tableName = _querySqlGenerator.GenerateSql(sqlDelete.Table);
            // With joins, the table is named after DELETE and again with its alias in FROM.
            // Without joins, the plain DELETE FROM form is used.
            if (sqlDelete.JoinStatements.Any()) {
                sql += "DELETE " + tableName;
                sql += NewLine + "FROM " + _querySqlGenerator.GenerateSqlWithAlias(sqlDelete.Table);
                sql += sqlDelete.JoinStatements.Select(_querySqlGenerator.GenerateSql).Join("");
            } else {
                sql += "DELETE FROM " + tableName;
            }

            if (sqlDelete.Constraints.Any()) {
                sql += NewLine + _querySqlGenerator.GenerateWhereSql(sqlDelete.Constraints);
            }

            return sql;
        }

        public virtual string GenerateSql(QTruncate sqlTruncate) => "TRUNCATE TABLE " + _querySqlGenerator.GenerateSql(sqlTruncate.Table);

        public virtual string GenerateCreateTableSql(ITableId tableId, WarehouseTableSchema sqlCreateTable) =>
            "CREATE TABLE " + _querySqlGenerator.GenerateSql(tableId) +
            " " + GenerateTableDefinitionColumnsSql(sqlCreateTable);

        public string GenerateSql(QModifyStatement sqlModifyStatement) => _querySqlGenerator.GenerateSqlForTokenizedQuery(sqlModifyStatement);

        public IQuerySqlGenerator QueryGenerator => _querySqlGenerator;

        private string GenerateInsertColumnsSql(IEnumerable<QColumnBase> columns) {
            var columnsList = columns.Select(c => _querySqlGenerator.GenerateSql(c.ColumnName)).Join(", ");
            return $"({columnsList})";
        }

        private string GenerateInsertValuesSql(QInsert sqlInsert) {
            var valuesList = sqlInsert.Values.Select(_querySqlGenerator.GenerateSql).Join(", ");
            return $"({valuesList})";
        }

        private string GenerateUpdateColumnsSql(QUpdate sqlUpdate) {
            var columnValues = sqlUpdate.ColumnValues.Select(
                cvp => _querySqlGenerator.GenerateSql(cvp.TargetColumn.SourceName) + " = " + cvp.Expression.GenerateSql(_querySqlGenerator));
            return columnValues.Join("," + NewLine);
        }

        private string GenerateTableDefinitionColumnsSql(WarehouseTableSchema tableSchema) {
            var indented = Indented();

            // Parts are ordered as columns, unique constraints, primary key, then columnstore
            // index. Empty or null parts are dropped, so a dialect hook can return nothing to
            // leave its clause out.
            var columnDefinitions = tableSchema.Columns.Select(GenerateColumnDefinition)
                .Concat<string>(tableSchema.Constraints.Select(GenerateUniqueConstraint))
                .Append(GeneratePrimaryKeyConstraintForCreate(tableSchema.KeyColumns(), tableSchema.PrimaryKeyIsClustered))
                .Append(GenerateColumnStoreIndexForCreate(tableSchema.IsColumnStore))
                .NotNullOrEmpty();

            // Each part starts on an indented line and is followed by a comma, except the last,
            // and the closing bracket goes on an unindented line.
            return "(" + indented.NewLine +
                   columnDefinitions.Join("," + indented.NewLine) + NewLine +
                   ")";
        }

        public string GenerateColumnDefinition(WarehouseTableColumn column) => GenerateColumnDefinitionParts(column).Join(" ");

        /// <summary>
        /// A nullable column gets no NULL keyword, only the absence of NOT NULL. For a non-nullable
        /// column with a collation, the parts are name, type, COLLATE clause and NOT NULL, joined
        /// by spaces.
        /// </summary>
        private IEnumerable<string> GenerateColumnDefinitionParts(WarehouseTableColumn column) {
            yield return _querySqlGenerator.GenerateSql(column.Name);
            yield return DataTypeNameGenerator.GenerateDataTypeName(column.DataType);
            if (column.Collation != null) {
                yield return "COLLATE " + CollationNameGenerator.GenerateName(column.Collation);
            }
            if (!column.IsNullable) {
                yield return "NOT NULL";
            }
        }

        private string GenerateWiths(IEnumerable<QWithStatement> withStatements) {
            var withs = withStatements.Select(s => _querySqlGenerator.GenerateSql(s.Name) + " AS " + GenerateSql(s.Expression));
            // The trailing line break puts the following INSERT, UPDATE or DELETE on its own line
            // after the last CTE.
            return "WITH" + NewLine +
                   withs.Join("," + NewLine) + NewLine;
        }

        /// <summary>
        /// Wraps the source in brackets, each on its own line, only when it reports
        /// RequiresBrackets; otherwise its SQL follows AS directly.
        /// </summary>
        private string GenerateSql(ISelectSource selectSource) {
            return selectSource.RequiresBrackets
                ? "(" + NewLine + selectSource.GenerateSelectSourceSql(_querySqlGenerator) + NewLine + ")"
                : selectSource.GenerateSelectSourceSql(_querySqlGenerator);
        }
    }
}
