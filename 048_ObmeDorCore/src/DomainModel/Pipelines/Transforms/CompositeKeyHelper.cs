/*
 * Builds a SQL expression that packs several key columns into one string key. Each column is typed
 * as a string. The columns then feed two sections joined by "|". The first section records each
 * column's string length, or N when that is null. The second holds each column's value, or NULL
 * when the value is null. Within a section, "_" separates the columns. When the key is hashed,
 * each section is hashed on its own, and the "|" between them is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using DataType = ObmeDor.Core.Relational.DataType;
using StringDataType = ObmeDor.Core.Relational.StringDataType;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public static class CompositeKeyHelper
    {
        /// <summary>
        /// The type used for every key column and for the key that results, so the concatenation
        /// always works on strings.
        /// </summary>
        public static DataType CompositeKeyDataType => StringDataType.Default;

        static readonly QLiteral ColumnSeparator = new QLiteral(new SqlStringDataType(1), "_");
        static readonly QLiteral SectionSeparator = new QLiteral(new SqlStringDataType(1), "|");

        public static IExpression CreateColumnExpression(ISelectSource sourceTable, CompositeKey compositeKey)
        {
            // A key with zero or one column is rejected, so this helper only builds keys from two
            // or more columns.
            if (compositeKey.KeyColumnNames.Count <= 1)
            {
                throw new ArgumentException("There must be more than 1 column");
            }

            var columnExpressions = compositeKey.KeyColumnNames
                .Select(s =>
                {
                    var column = new QColumn(s) { Table = sourceTable };
                    // Each column is forced to the string type, so the length, null-fallback and
                    // concat parts all see text.
                    column.DataType = CompositeKeyDataType.ToSqlDataType();
                    return column;
                }).ToList();

            // For columns A='x', B=null the key is "1_N|x_NULL", or hash("1_N")|hash("x_NULL")
            // when Hashed. The length section tells a null apart from a value that prints the same
            // way.
            return
                new QConcat()
                    .AddPart(compositeKey.Hashed
                        ? new QHash(BuildSemanticExpression(columnExpressions))
                        : BuildSemanticExpression(columnExpressions))
                    .AddPart(SectionSeparator)
                    .AddPart(
                        compositeKey.Hashed
                            ? new QHash(BuildValueExpression(columnExpressions))
                            : BuildValueExpression(columnExpressions));
        }

        static IExpression BuildSemanticExpression(IEnumerable<QColumn> columnsExpressions)
        {
            return new QConcat(AddSeparators(columnsExpressions.Select(BuildColumnSemanticExpression)));
        }

        // Identifies blanks, empty strings and null entries.
        static QIsNull BuildColumnSemanticExpression(QColumn column)
        {

            return new QIsNull(new QStringLength(column),
                new QLiteral(new SqlStringDataType(1),"N"));
        }

        static IExpression BuildValueExpression(IEnumerable<QColumn> columnsExpressions)
        {
            return new QConcat(AddSeparators(columnsExpressions.Select(BuildColumnValueExpression)));
        }

        // Formats null entries as the string NULL.
        static QIsNull BuildColumnValueExpression(QColumn column)
        {
            return new QIsNull(column, new QLiteral(new SqlStringDataType(4), "NULL"));
        }

        /// <summary>
        /// Puts ColumnSeparator between items, not around them: [A, B, C] becomes [A, _, B, _, C],
        /// and a single item gets no separator.
        /// </summary>
        static IReadOnlyList<IExpression> AddSeparators(
            IEnumerable<IExpression> expressions)
        {
            var result = new List<IExpression>();
            bool isFirst = true;
            foreach (var expression in expressions)
            {
                if (!isFirst)
                {
                    result.Add(ColumnSeparator);
                }

                isFirst = false;
                result.Add(expression);
            }

            return result;
        }
    }
}
