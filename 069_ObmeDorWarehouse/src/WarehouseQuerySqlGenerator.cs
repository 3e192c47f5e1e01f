/*
 * Turns a tree of query objects into SQL text by double dispatch. Each node's GenerateSql or
 * GenerateSelectSourceSql calls back into the matching overload here, and that overload recurses
 * into the node's children with this generator or an indented one. Identifiers and tables go
 * through the injected identifier generator, and the table resolver turns table ids into names and
 * resolves aliases. Dialect pieces such as TOP/LIMIT, casts, hints, date functions and unpivots
 * are abstract hooks. A few virtual members (value formatting, collation, concatenation, LIKE
 * escaping, length, count) have defaults that a subclass can replace. WITH blocks and hints are
 * emitted only when the caller passes isTopLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.CalculationTemplates;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Text;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Implements three generator interfaces so that one instance can be handed to every node for
    /// callbacks; subclasses fill in the abstract members.
    /// </summary>
    public abstract class WarehouseQuerySqlGenerator : IQuerySqlGenerator, IIdentifierSqlGenerator, IConstraintSqlGenerator
    {
        /// <summary>
        /// Renders plain identifiers and resolved table names; every identifier and alias this
        /// class writes passes through it.
        /// </summary>
        private readonly IIdentifierSqlGenerator _identifierSqlGenerator;
        /// <summary>
        /// Maps table ids to named tables and resolves the aliases of select sources and column
        /// tables; it is also passed to every template token replacer.
        /// </summary>
        private readonly INamedTableIdResolver _tableSchemaResolver;
        /// <summary>
        /// Fills calculation templates with their variables; it is created in the constructor
        /// rather than injected, so each generator instance has its own.
        /// </summary>
        private readonly ICalculationTemplateRenderer _templateRenderer;

        /// <summary>
        /// Shared shape of every LIKE constraint: {0} is the tested expression, {1} the
        /// concatenated pattern and {2} the escape literal.
        /// </summary>
        private const string LikeExpression = "{0} LIKE {1} ESCAPE {2}";
        /// <summary>
        /// One-character string literals that go through FormatValue each time they are used, so a
        /// subclass's value formatting also decides how the escape character and wildcards are
        /// quoted.
        /// </summary>
        private readonly QLiteral _likeEscape;
        private readonly QLiteral _likeManyWildcard;
        private readonly QLiteral _likeSingleWildcard;

        /// <summary>
        /// Returns the generator used for nested blocks: subqueries, select columns, join and WHERE
        /// constraints, and CASE branches. Nested lines use that generator's NewLine, while closing
        /// parentheses and END use this instance's NewLine.
        /// </summary>
        protected abstract WarehouseQuerySqlGenerator Indented();
        /// <summary>
        /// Both hooks get the same row count whenever a select has Top. The first is placed right
        /// after SELECT or SELECT DISTINCT, the second after ORDER BY, so each subclass decides
        /// which of the two produces text.
        /// </summary>
        protected abstract string GenerateTopSql(int top);
        protected abstract string GenerateLimitSql(int top);
        protected abstract string GenerateHints(IEnumerable<string> hints);
        protected abstract string GenerateCastExpression(SqlDataType dataType, string sql);
        public abstract string GenerateSql(QTimeZoneConversionExpression timeZoneConversionExpression);
        public abstract string GenerateSql(QGreatestExpression greatestExpression);
        public abstract string GenerateSql(QDateDiff dateDiff);
        public abstract string GenerateSql(QDateAdd dateAdd);
        public abstract string GenerateSql(QDateFormat dateFormat);
        protected abstract string GenerateSql(QUnpivot sqlUnpivot);

        /// <summary>
        /// Separator placed between clauses; outer levels use it directly, and nested levels use
        /// the one from Indented().
        /// </summary>
        protected virtual string NewLine { get { return "\r\n"; } }

        /// <summary>
        /// Default literal rendering builds a new SqlCommonQueryValueFormatter on each call;
        /// QLiteral values and the LIKE escape and wildcard literals all pass through here.
        /// </summary>
        protected virtual string FormatValue(SqlDataType dataType, object value)
        {
            return new SqlCommonQueryValueFormatter().FormatValue(dataType, value);
        }


        /// <summary>
        /// By default the SQL is returned unchanged, so a column's Collation has no effect unless a
        /// subclass overrides this; callers still require a data type whenever a collation is set.
        /// </summary>
        protected virtual string GenerateCollateExpression(QColumnBase col, string sql)
        {
            return sql;
        }

        protected WarehouseQuerySqlGenerator(IIdentifierSqlGenerator identifierSqlGenerator, INamedTableIdResolver tableSchemaResolver)
        {
            _identifierSqlGenerator = identifierSqlGenerator;
            _tableSchemaResolver = tableSchemaResolver;
            _templateRenderer = new CalculationTemplateRenderer();
            // Backslash is the LIKE escape character; EscapeForLike puts it in front of literal
            // backslash, % and _ so each of them matches itself.
            _likeEscape = new QLiteral(new SqlStringDataType(1), @"\");
            // ReSharper disable once StringLiteralTypo
            _likeManyWildcard = new QLiteral(new SqlStringDataType(1), "%");
            _likeSingleWildcard = new QLiteral(new SqlStringDataType(1), "_");
            
        }

        public string GenerateSql(string identifier)
        {
            return _identifierSqlGenerator.GenerateSql(identifier);
        }

        public string GenerateSql(QLiteral sqlLiteral)
        {
            return FormatValue(sqlLiteral.DataType, sqlLiteral.Value);
        }

        /// <summary>
        /// Resolves an abstract table id to its named form through the resolver, then renders that
        /// name through the NamedTableId overload.
        /// </summary>
        public string GenerateSql(ITableId table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            return GenerateSql(_tableSchemaResolver.Resolve(table));
        }

        public string GenerateSql(NamedTableId table)
        {
            return _identifierSqlGenerator.GenerateSql(table);
        }

        /// <summary>
        /// Puts the union keyword on its own line between each member's SQL; for example, two
        /// members with UnionType.All give "A\r\nUNION ALL\r\nB". At top level the collected WITH
        /// block goes in front.
        /// </summary>
        public string GenerateSql(QUnion sqlUnion, bool isTopLevel)
        {
            var withComponent = string.Empty;
            if (isTopLevel)
            {
                // WITHs must be computed first in order for the parameters to come out in the right order
                var withStatements = sqlUnion.CollectWithStatements().NullIfEmpty();
                if (withStatements != null)
                    withComponent = GenerateWiths(withStatements);
            }

            var unionWord = NewLine + GenerateUnionTypeSql(sqlUnion.UnionType) + NewLine;
            withComponent += sqlUnion.Unions.Select(s => s.GenerateSelectSourceSql(this)).Join(unionWord);
            return withComponent;
        }

        /// <summary>
        /// Builds a select clause by clause in SQL order: WITH (top level only), SELECT or SELECT
        /// DISTINCT with an optional TOP, then columns, FROM, unpivots, joins, WHERE, GROUP BY,
        /// HAVING, ORDER BY, LIMIT and finally hints. The WHERE, GROUP BY and ORDER BY helpers
        /// return an empty string for null or empty lists, so those clauses simply drop out.
        /// </summary>
        public string GenerateSql(QSelect sqlSelect, bool isTopLevel)
        {
            var withComponent = string.Empty;
            if (isTopLevel)
            {
                // WITHs must be computed first in order for the parameters to come out in the right order
                var withStatements = sqlSelect.CollectWithStatements().NullIfEmpty();
                if (withStatements != null)
                    withComponent = GenerateWiths(withStatements);
            }
            switch (sqlSelect.SelectType)
            {
                case QSelectType.Select:
                    withComponent += "SELECT";
                    break;
                case QSelectType.Distinct:
                    withComponent += "SELECT DISTINCT";
                    break;
                default:
                    // Any other select type stops generation instead of emitting a statement
                    // without its SELECT keyword.
                    throw new ArgumentOutOfRangeException("SelectType");
            }

            if (sqlSelect.Top.HasValue)
                withComponent += " " + GenerateTopSql(sqlSelect.Top.Value);

            // Columns are generated by the indented generator, so each one starts on a deeper
            // line; an empty column list gives " *" instead.
            withComponent += Indented().GenerateSelectColumnsSql(sqlSelect);


            // The FROM source carries its alias; a bracketed subquery that resolves to no alias
            // throws EmptyAliasNotPermittedException.
            withComponent += NewLine + "FROM " + GenerateSqlWithAlias(sqlSelect.From);

            withComponent += GenerateUnpivots(sqlSelect.Unpivots);

            withComponent += GenerateAllJoinsSql(sqlSelect);

            // Checking here keeps the leading NewLine out of the output when there are no
            // constraints.
            if (sqlSelect.Constraints.Any())
                withComponent += NewLine + GenerateWhereSql(sqlSelect.Constraints);

            withComponent += GenerateGroupBySql(sqlSelect.GroupBy);

            if (sqlSelect.Having != null)
                withComponent += GenerateHaving(sqlSelect.Having);

            withComponent += GenerateAllOrderBysSql(sqlSelect.OrderBys);

            if (sqlSelect.Top.HasValue)
                withComponent += GenerateLimitSql(sqlSelect.Top.Value);

            // Hints come after every other clause and only at top level, so nested selects never
            // carry them.
            if (isTopLevel && sqlSelect.Hints.Any())
                withComponent += GenerateHints(sqlSelect.Hints);

            return withComponent;
        }

        /// <summary>
        /// Emits "WITH", then each named statement as "name AS source" separated by a comma and
        /// newline, then a final newline so the following SELECT starts on its own line. Sources
        /// that need brackets are parenthesised by the private ISelectSource overload.
        /// </summary>
        private string GenerateWiths(IEnumerable<QWithStatement> withStatements)
        {
            var withs = withStatements.Select(s => GenerateSql(s.Name) + " AS " + GenerateSql((ISelectSource)s.Expression));
            return "WITH" + NewLine + withs.Join("," + NewLine) + NewLine;
        }

        private string GenerateUnpivots(IEnumerable<QUnpivot> unpivots)
        {
            return unpivots.Select(GenerateSql).Join("");
        }

        /// <summary>
        /// Produces one parenthesised row from the statement's value expressions; for example, two
        /// values a and b give "VALUES (a, b)".
        /// </summary>
        public string GenerateSql(QValues statement)
        {
            string[] rows = { "(" + statement.Values.Select(val => val.Expression.GenerateSql(this)).Join(", ") + ")" };
            return "VALUES " + rows.Join("," + NewLine );
        }

        /// <summary>
        /// When the column is used inside another expression, no alias is appended; otherwise the
        /// text ends with "AS alias". The cast is applied before the collate hook, so a collation
        /// wraps the cast expression.
        /// </summary>
        public string GenerateSql(QExpressionColumn sqlColumn, bool isUsedAsExpression)
        {
            var expression = sqlColumn.Expression.GenerateSql(this);
            if (sqlColumn.ExplicitCast)
            {
                // A cast needs a target type, so a column without one fails here instead of
                // producing a cast to nothing.
                if (sqlColumn.DataType == null)
                    throw new InvalidOperationException("QColumns with an explicit cast must have its data type specified");

                expression = GenerateCastExpression(sqlColumn.DataType, expression);
            }
            
            if (sqlColumn.Collation.IsNotEmpty() && sqlColumn.DataType == null)
                throw new InvalidOperationException("QColumns with a collation must have its data type specified");

            expression = GenerateCollateExpression(sqlColumn, expression);
            return (isUsedAsExpression) ? expression : (expression + " " + GenerateAliasExpression(sqlColumn.Alias));
        }

        /// <summary>
        /// Renders a table column as alias.source, or just the source name for calculated columns.
        /// An alias taken from ColumnName is added when one is defined or when a cast hides the
        /// column's own name; for example, a cast of t.src with ColumnName Amount ends in "AS
        /// Amount" after identifier rendering.
        /// </summary>
        public string GenerateSql(QColumn sqlColumn)
        {
            var sql = GenerateFullyQualifiedColumnSql(sqlColumn);
            if (sqlColumn.ExplicitCast)
            {
                if (sqlColumn.DataType == null)
                    throw new InvalidOperationException("QColumns with an explicit cast must have its data type specified");

                sql = GenerateCastExpression(sqlColumn.DataType, sql);

            }

            if (sqlColumn.Collation.IsNotEmpty() && sqlColumn.DataType == null)
                throw new InvalidOperationException("QColumns with a collation must have its data type specified");

            sql = GenerateCollateExpression(sqlColumn, sql);
            if (sqlColumn.ExplicitCast || sqlColumn.IsAliasDefined)
                sql += " " + GenerateAliasExpression(sqlColumn.ColumnName);

            return sql;
        }

        

        /// <summary>
        /// For a VALUES source the alias also names the columns, giving "AS v (c1, c2)" from the
        /// QValues column names.
        /// </summary>
        private string GenerateAliasExpressionForValues(string alias, QValues values)
        {
            return "AS " + GenerateSql(alias) + " (" + values.Columns.Select(col => GenerateSql(col.ColumnName)).Join(", ") + ")";
        }

        private string GenerateAliasExpression(string alias)
        {
            return "AS " + GenerateSql(alias);
        }

        /// <summary>
        /// Each join starts with a newline so joins can be appended directly after FROM. Its
        /// constraints are rendered by the indented generator and ANDed on separate lines after ON.
        /// </summary>
        public string GenerateSql(QJoin sqlJoin)
        {
            return NewLine + GenerateJoinTypeSql(sqlJoin.JoinType) + " " + GenerateSqlWithAlias(sqlJoin.JoinTable)
                + NewLine + "ON " + Indented().GenerateConstraintSql(sqlJoin.JoinConstraints);
        }

        /// <summary>
        /// Order-by columns are always fully qualified and always carry an explicit ASC or DESC.
        /// </summary>
        public string GenerateSql(QOrderBy sqlItem)
        {
            return GenerateFullyQualifiedColumnSql(sqlItem.Column) + " " + GenerateColumnSortOrderSql(sqlItem.Order);
        }

        /// <summary>
        /// A single child is returned bare, without parentheses. Two or more children share one
        /// pair of parentheses, with the operator starting each new line; for example, a Or b gives
        /// "(a\r\nOR  b)". "OR " is padded to the width of "AND", so operands start in the same
        /// column.
        /// </summary>
        public string GenerateSql(QCompositeConstraint sqlCompositeConstraint)
        {
            if (sqlCompositeConstraint.Constraints.Count == 1)
                return sqlCompositeConstraint.Constraints.Single().GenerateSql(this);

            string sqlOperator;
            switch (sqlCompositeConstraint.Operator)
            {
                case CompositeConstraintOperator.And:
                    sqlOperator = "AND";
                    break;
                case CompositeConstraintOperator.Or:
                    sqlOperator = "OR ";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Operator");
            }
            var opString = NewLine + sqlOperator + " ";
            return "(" + sqlCompositeConstraint.Constraints.Select(c => c.GenerateSql(this)).Join(opString) + ")";
        }

        /// <summary>
        /// Emits a binary comparison such as "a &gt;= b"; each side renders itself through this
        /// generator.
        /// </summary>
        public string GenerateSql(QTwoExpressionConstraint sqlConstraint)
        {
            return sqlConstraint.LeftExpression.GenerateSql(this) + " " + GenerateConstraintOperatorSql(sqlConstraint.Operator) + " " + sqlConstraint.RightExpression.GenerateSql(this);
        }

        /// <summary>
        /// Builds expr LIKE % || value || % ESCAPE \, using the dialect's ConcatStrings and
        /// FormatValue quoting. The value is whatever its own GenerateSql returns, so a string
        /// condition escapes its wildcard characters before the pattern is assembled.
        /// </summary>
        public string GenerateSql(QContainsConstraint sqlConstraint)
        {
            var escapeExpression = GenerateSql(_likeEscape);
            var wildcardExpression = GenerateSql(_likeManyWildcard);
            return LikeExpression.FormatWith(
                sqlConstraint.Expression.GenerateSql(this),
                ConcatStrings(new[] { wildcardExpression, sqlConstraint.Value.GenerateSql(this), wildcardExpression }),
                escapeExpression);
        }

        /// <summary>
        /// Same as contains but with only a trailing wildcard, so the value has to match the start
        /// of the expression.
        /// </summary>
        public string GenerateSql(QStartsWithConstraint sqlConstraint)
        {
            var escapeExpression = GenerateSql(_likeEscape);
            var wildcardExpression = GenerateSql(_likeManyWildcard);
            return LikeExpression.FormatWith(
                sqlConstraint.Expression.GenerateSql(this),
                ConcatStrings(new[] { sqlConstraint.Value.GenerateSql(this), wildcardExpression }),
                escapeExpression);
        }

        /// <summary>
        /// Only a leading wildcard is added, so the value has to match the end of the expression.
        /// </summary>
        public string GenerateSql(QEndsWithConstraint sqlConstraint)
        {
            var escapeExpression = GenerateSql(_likeEscape);
            var wildcardExpression = GenerateSql(_likeManyWildcard);
            return LikeExpression.FormatWith(
                sqlConstraint.Expression.GenerateSql(this),
                ConcatStrings(new[] { wildcardExpression, sqlConstraint.Value.GenerateSql(this) }),
                escapeExpression);
        }

        /// <summary>
        /// Each pattern part becomes one concatenated piece. The first case maps to %, the second
        /// to _, and the third, literal text, is escaped through QStringValueCondition. For
        /// example, parts [many, "ab", single] give % || REPLACE(...ab...) || _ joined by
        /// ConcatStrings.
        /// </summary>
        public string GenerateSql(QMatchConstraint sqlConstraint)
        {
            var escapeExpression = GenerateSql(_likeEscape);
            var manyWildcard = GenerateSql(_likeManyWildcard);
            var singleWildcard = GenerateSql(_likeSingleWildcard);
            return LikeExpression.FormatWith(
                sqlConstraint.Expression.GenerateSql(this),
                ConcatStrings(sqlConstraint.Values
                    .Select(v => v.Match(
                        z => manyWildcard,
                        s => singleWildcard,
                        s => GenerateSql(new QStringValueCondition(s))))),
                escapeExpression);
        }

        /// <summary>
        /// Renders "expr IN (v1, v2)"; the method is virtual so a dialect can change how the list
        /// is written.
        /// </summary>
        public virtual string GenerateSql(QInConstraint sqlConstraint)
        {
            var lhs = sqlConstraint.Expression.GenerateSql(this);
            var values = sqlConstraint.Values.Select(v => v.GenerateSql(this)).Join(", ");
            return lhs + " IN (" + values + ")";
        }

        /// <summary>
        /// The escaping is done in SQL with REPLACE calls, because a column's contents are only
        /// known when the query runs.
        /// </summary>
        public virtual string GenerateSql(QStringColumnCondition sqlCondition)
        {
            return EscapeForLike(GenerateSql(sqlCondition.Column));
        }

        /// <summary>
        /// The value is first rendered as a default string literal and then wrapped in the same
        /// REPLACE chain that columns get.
        /// </summary>
        public string GenerateSql(QStringValueCondition sqlCondition)
        {
            return EscapeForLike(GenerateSql(new QLiteral(SqlStringDataType.Default, sqlCondition.Value)));
        }

        /// <summary>
        /// Order matters: the backslash is doubled first, otherwise the backslashes added in front
        /// of % and _ would be doubled again. A new list is built on each read.
        /// </summary>
        protected virtual IReadOnlyList<StringReplacement> LikeReplacements
        {
            get
            {
                return new List<StringReplacement>
                {
                    new StringReplacement(@"\", @"\\"),
                    new StringReplacement(@"%",  @"\%"),
                    new StringReplacement(@"_",  @"\_")
                };
            }
        }

        /// <summary>
        /// Folds the replacements into nested REPLACE calls, first replacement innermost. For
        /// example, x becomes REPLACE(REPLACE(REPLACE(x, '\', '\\'), '%', '\%'), '_', '\_'), so the
        /// text a%b becomes a\%b and matches literally. From and To are placed inside single quotes
        /// as they are, so replacements added by a subclass must already be valid inside a quoted
        /// SQL string.
        /// </summary>
        protected string EscapeForLike(string value)
        {
            return LikeReplacements.Aggregate(value, (current, replacement) =>
                "REPLACE(" + current + ", '" + replacement.From + "', '" + replacement.To + "')");
        }

        
        /// <summary>
        /// Appends IS NULL or IS NOT NULL after the rendered expression, for example "x IS NOT
        /// NULL".
        /// </summary>
        public string GenerateSql(QNullConstraint sqlConstraint)
        {
            return sqlConstraint.Expression.GenerateSql(this) + " " + GenerateNullConstraintOperatorSql(sqlConstraint.NullConstraintOperator);
        }

        /// <summary>
        /// The parentheses keep an inner AND or OR list under the NOT as a whole.
        /// </summary>
        public string GenerateSql(QNotConstraint sqlConstraint)
        {
            return "NOT (" + sqlConstraint.InnerConstraint.GenerateSql(this) + ")";
        }


        /// <summary>
        /// Returns empty for a null or empty list; otherwise the constraints are ANDed, each on a
        /// new line, by the indented generator.
        /// </summary>
        public string GenerateWhereSql(IReadOnlyList<IConstraint> constraints)
        {
            if (constraints == null || !constraints.Any())
                return string.Empty;

            return "WHERE " + Indented().GenerateConstraintSql(constraints);
        }


        /// <summary>
        /// With no columns the select takes everything as " *"; otherwise each column starts on a
        /// new line, separated by commas.
        /// </summary>
        private string GenerateSelectColumnsSql(QSelect select)
        {
            if (select.Columns.NullIfEmpty() == null)
                return " *";

            return NewLine + select.Columns.Select(c => c.GenerateSql(this)).Join("," + NewLine);
        }

        /// <summary>
        /// Each join's SQL already begins with a newline, so the joins are concatenated with no
        /// separator.
        /// </summary>
        private string GenerateAllJoinsSql(QSelect select)
        {
            return select.JoinStatements.Select(GenerateSql).Join("");
        }

        /// <summary>
        /// Columns bound to a table get the table's resolved alias as a prefix. A table that
        /// resolves to a null or empty alias throws EmptyAliasNotPermittedException instead of
        /// yielding an unqualified name.
        /// </summary>
        private string GenerateFullyQualifiedColumnSql(QColumn col)
        {
            if (col.Table != null)
            {
                var alias = col.Table.ResolveAlias(_tableSchemaResolver);
                if (alias.IsNullOrEmpty())
                    throw new EmptyAliasNotPermittedException();

                return GenerateSql(alias) + "." + GenerateSql(col.SourceName);
            }

            // Calculated columns do not require table aliases.
            return GenerateSql(col.SourceName);
        }


        /// <summary>
        /// Grouping columns are fully qualified and get no alias; a null or empty list gives no
        /// clause.
        /// </summary>
        private string GenerateGroupBySql(IReadOnlyList<QColumn> groupBy)
        {
            if (groupBy == null || !groupBy.Any())
                return string.Empty;

            return NewLine + "GROUP BY " + groupBy.Select(GenerateFullyQualifiedColumnSql).Join(", ");
        }

        private string GenerateHaving(QHaving having)
        {
            return NewLine + "HAVING " + having.GenerateSql(this);
        }

        /// <summary>
        /// The result starts with a newline, and the window-function overloads below reuse it
        /// inside OVER(...).
        /// </summary>
        private string GenerateAllOrderBysSql(IReadOnlyList<QOrderBy> orderBys)
        {
            if (orderBys == null || !orderBys.Any())
                return string.Empty;

            return NewLine + "ORDER BY " + orderBys.Select(GenerateSql).Join(", ");
        }

        /// <summary>
        /// Constraints are joined with AND, each on a new line; a composite constraint adds its own
        /// parentheses.
        /// </summary>
        protected string GenerateConstraintSql(IEnumerable<IConstraint> constraints)
        {
            return constraints.Select(c => c.GenerateSql(this)).Join(NewLine + "AND ");
        }

        /// <summary>
        /// Maps join types to keywords; an unknown value throws ArgumentOutOfRangeException instead
        /// of falling back to some default join.
        /// </summary>
        private static string GenerateJoinTypeSql(QJoinType joinType)
        {
            switch (joinType)
            {
                case QJoinType.Inner:
                    return "INNER JOIN";
                case QJoinType.LeftOuter:
                    return "LEFT OUTER JOIN";
                case QJoinType.RightOuter:
                    return "RIGHT OUTER JOIN";
                case QJoinType.FullOuter:
                    return "FULL JOIN";
                default:
                    throw new ArgumentOutOfRangeException("joinType", joinType, "Unrecognized QJoinType");
            }
        }

        private static string GenerateColumnSortOrderSql(ColumnSortOrder order)
        {
            switch (order)
            {
                case ColumnSortOrder.Ascending:
                    return "ASC";
                case ColumnSortOrder.Descending:
                    return "DESC";
                default:
                    throw new ArgumentOutOfRangeException("order", order, "Unrecognized ColumnSortOrder");
            }
        }

        /// <summary>
        /// NotEquals is written as "!=".
        /// </summary>
        private static string GenerateConstraintOperatorSql(ConstraintOperator op)
        {
            switch (op)
            {
                case ConstraintOperator.Equals:
                    return "=";
                case ConstraintOperator.NotEquals:
                    return "!=";
                case ConstraintOperator.GreaterThan:
                    return ">";
                case ConstraintOperator.LessThan:
                    return "<";
                case ConstraintOperator.GreaterThanOrEqualTo:
                    return ">=";
                case ConstraintOperator.LessThanOrEqualTo:
                    return "<=";
                default:
                    throw new ArgumentOutOfRangeException("op", op, "Unrecognized ConstraintOperator");
            }
        }

        private static string GenerateNullConstraintOperatorSql(NullConstraintOperator op)
        {
            switch (op)
            {
                case NullConstraintOperator.IsNull:
                    return "IS NULL";
                case NullConstraintOperator.IsNotNull:
                    return "IS NOT NULL";
                default:
                    throw new ArgumentOutOfRangeException("op", op, "Unrecognized NullConstraintOperator");
            }
        }

        private static string GenerateUnionTypeSql(UnionType op)
        {
            switch (op)
            {
                case UnionType.Distinct:
                    return "UNION";
                case UnionType.All:
                    return "UNION ALL";
                default:
                    throw new ArgumentOutOfRangeException("op", op, "Unrecognized UnionType");
            }
        }

        /// <summary>
        /// The parts are rendered first and then joined by the dialect's ConcatStrings.
        /// </summary>
        public virtual string GenerateSql(QConcat sqlConcat)
        {
            return ConcatStrings(sqlConcat.PartsToConcat.Select(p => p.GenerateSql(this)));
        }

        /// <summary>
        /// The default joins parts with the standard || operator. LIKE patterns and QConcat both go
        /// through this method, so an override changes both.
        /// </summary>
        protected virtual string ConcatStrings(IEnumerable<string> parts)
        {
            // standard sql
            return parts.Join( " || " );
        }

        /// <summary>
        /// Each entry is cast to QColumnBase, so an entry of any other type throws
        /// InvalidCastException.
        /// </summary>
        public string GenerateSql(QCoalesce sqlCoalesce)
        {
            return "COALESCE(" + sqlCoalesce.Columns.Select(p => ((QColumnBase) p).GenerateSql(this)).Join(", ") + ")";
        }

        /// <summary>
        /// Uses CountFunctionName, so a dialect that overrides it changes both row counts and COUNT
        /// aggregates.
        /// </summary>
        public string GenerateSql(QRowCount sqlRowCount)
        {
            return CountFunctionName + "(*)";
        }

        public string GenerateSql(QUtcDate utcDate)
        {
            return "GETUTCDATE()";
        }

        protected virtual string CountFunctionName
        {
            get { return "COUNT"; }
        }

        /// <summary>
        /// Output is FUNC(expr) or, for CountDistinct, COUNT(DISTINCT expr). For MIN or MAX of a
        /// boolean, the value is cast to integer inside the function and the result cast back. For
        /// example, MAX over a boolean expr gives cast(MAX(cast(expr as integer)) as boolean) in
        /// the dialect's cast syntax.
        /// </summary>
        public string GenerateSql(QAggregateExpression sqlAggregation)
        {
            var expressionSql = sqlAggregation.Expression.GenerateSql(this);

            var aggregateFunction = GenerateFunctionName(sqlAggregation.AggregationFunction, sqlAggregation.DataType);
            var distinctStr = (sqlAggregation.AggregationFunction == AggregationFunction.CountDistinct) ? "DISTINCT " : "";

            // According to http://stackoverflow.com/questions/617139/in-sql-server-can-you-convert-from-boolean-to-int ,
            // "You can only cast BIT data types to INTEGER" so a calculated boolean cannot be pulled directly into a MIN/MAX
            // statement in order to convert it to a calculation (you'll get "'NOT' is not a recognized built-in function name.".
            // The constraint must be converted to a data type before the comparison can occur.
            if (ComparativeAggregation(sqlAggregation.AggregationFunction))
            {
                var boolDataType = sqlAggregation.DataType as SqlBooleanDataType;
                if (boolDataType != null)
                {
                    var intermediateCast = GenerateCastExpression(new SqlIntegerDataType(), expressionSql);
                    var paramSql = aggregateFunction + "(" + distinctStr + intermediateCast +  ")";
                    return GenerateCastExpression(boolDataType, paramSql); 
                }
            }

            return aggregateFunction + "(" + distinctStr + expressionSql +  ")";
        }

        /// <summary>
        /// True only for Minimum and Maximum, the two aggregates that compare values.
        /// </summary>
        private static bool ComparativeAggregation(AggregationFunction aggregationType)
        {
            return aggregationType == AggregationFunction.Minimum || aggregationType == AggregationFunction.Maximum;
        }

        /// <summary>
        /// Count and CountDistinct share the count function name; the caller adds DISTINCT for the
        /// latter.
        /// </summary>
        protected string GenerateFunctionName(AggregationFunction aggregationFunction, SqlDataType dataType)
        {
            switch (aggregationFunction)
            {
                case AggregationFunction.Count:
                case AggregationFunction.CountDistinct:
                    return CountFunctionName;
                case AggregationFunction.Minimum:
                    return "MIN";
                case AggregationFunction.Maximum:
                    return "MAX";
                case AggregationFunction.Sum:
                    return "SUM";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// WHEN/THEN and ELSE lines use the indented generator and its NewLine, while END uses this
        /// generator's NewLine so it lines up with CASE.
        /// </summary>
        public string GenerateSql(QCase sqlCase)
        {
            var resultBldr = new StringBuilder("CASE");
            var indentedGenerator = Indented();

            foreach (var expr in sqlCase.WhenThenExpressions)
            {
                resultBldr.Append(
                    indentedGenerator.NewLine,
                    "WHEN ",
                    expr.WhenStatement.GenerateSql(indentedGenerator),
                    " THEN ",
                    expr.ThenStatement.GenerateSql(indentedGenerator)
                    );
            }

            if (sqlCase.ElseExpression != null)
                resultBldr.Append(
                    indentedGenerator.NewLine,
                    "ELSE ",
                    sqlCase.ElseExpression.GenerateSql(indentedGenerator)
                    );

            resultBldr.Append(
                NewLine,
                "END"
                );

            return resultBldr.ToString();
        }

        /// <summary>
        /// Works like QCase but with an optional operand after CASE, which gives the simple form
        /// "CASE x WHEN 1 THEN ..."; without the operand the output is the searched form.
        /// </summary>
        public string GenerateSql(QSwitch sqlSwitch)
        {
            var resultBldr = new StringBuilder("CASE");
            var indentedGenerator = Indented();

            if (sqlSwitch.CaseExpression != null)
                resultBldr.Append(
                    " ",
                    sqlSwitch.CaseExpression.GenerateSql(indentedGenerator)
                    );

            foreach (var expr in sqlSwitch.WhenThenExpressions)
            {
                resultBldr.Append(
                    indentedGenerator.NewLine,
                    "WHEN ",
                    expr.WhenStatement.GenerateSql(indentedGenerator),
                    " THEN ",
                    expr.ThenStatement.GenerateSql(indentedGenerator)
                    );
            }

            if (sqlSwitch.ElseExpression != null)
                resultBldr.Append(
                    indentedGenerator.NewLine,
                    "ELSE ",
                    sqlSwitch.ElseExpression.GenerateSql(indentedGenerator)
                    );

            resultBldr.Append(
                NewLine,
                "END"
                );

            return resultBldr.ToString();
        }
        /// <summary>
        /// Wraps the rendered string expression in the virtual GetLengthExpression, which writes
        /// LENGTH(...) by default.
        /// </summary>
        public string GenerateSql(QStringLength sqlStringLength)
        {
            var val = sqlStringLength.StringExpression.GenerateSql(this);
            return GetLengthExpression(val);
        }


        /// <summary>
        /// Both arguments are cast to the node's data type so ISNULL sees matching types; a missing
        /// type throws before any SQL is built.
        /// </summary>
        public string GenerateSql(QIsNull sqlIsNull)
        {
            if (sqlIsNull.DataType == null)
                throw new InvalidOperationException("QIsNull must have its data type specified");


            return "ISNULL(" 
                + GenerateCastExpression(sqlIsNull.DataType, sqlIsNull.DefaultExpression.GenerateSql(this)) + ", " 
                + GenerateCastExpression(sqlIsNull.DataType, sqlIsNull.AlternateExpression.GenerateSql(this)) + ")";
        }

        protected virtual string GetLengthExpression(string sql)
        {
            return "LENGTH(" + sql + ")";
        }

        public string GenerateSql(QStatementQuery sqlStatementQuery)
        {
            return GenerateSqlForTokenizedQuery(sqlStatementQuery);
        }

        /// <summary>
        /// An empty statement yields an empty string rather than "()". The closing parenthesis goes
        /// on its own line, which keeps it outside any trailing -- comment in the statement.
        /// </summary>
        public string GenerateSql(QCalculationExpression calculationExpression)
        {
            if (calculationExpression.Statement.IsNullOrEmpty())
                return "";

            var calculationSql = GenerateSqlForTokenizedQuery(calculationExpression);
            return "(" + calculationSql + NewLine + ")";
        }

        /// <summary>
        /// Parentheses are added unless the whole expression is already enclosed, so (a + b) stays
        /// -(a + b), while a - b becomes -(a - b).
        /// </summary>
        public string GenerateSql(QNegate sqlNegate)
        {
            var expression = sqlNegate.Expression.GenerateSql(this);
            if (!IsSurroundedByParentheses(expression))
                expression = "(" + expression + ")";
            return "-" + expression;
        }

        /// <summary>
        /// Outer parentheses count only if the first one closes at the last character. For example,
        /// "(a) + (b)" reaches depth 0 at index 2 and returns false, while "(a + b)" returns true.
        /// </summary>
        private static bool IsSurroundedByParentheses(string value)
        {
            if (!(value.StartsWith("(") && value.EndsWith(")")))
                return false;

            // The opening parenthesis must be closed only by the last character.
            var depth = 0;
            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] == '(')
                    depth++;
                else if (value[i] == ')')
                {
                    depth--;
                    if (depth == 0 && i < value.Length - 1)
                        return false;
                }
            }
            return true;
        }

        public string GenerateSql(QCast sqlCast)
        {
            return GenerateCastExpression(sqlCast.DataType, sqlCast.Expression.GenerateSql(this));
        }

        /// <summary>
        /// Renders the template with its variables, runs every token replacer over the result in
        /// order, and wraps the text in parentheses so it acts as one operand.
        /// </summary>
        public string GenerateSql(QCalculationTemplate template)
        {
            var variables = GetTemplateVariables(template.Variables);
            var renderedTemplate = _templateRenderer.Render(template.Template, variables);
            renderedTemplate = template.TokenReplacers.Aggregate(renderedTemplate, (current, tokenReplacer)
                => tokenReplacer.ReplaceTokensWithExpression(current, this, _tableSchemaResolver));
            return "(" + renderedTemplate + ")";
        }

        /// <summary>
        /// Same steps as a calculation template but without the wrapping parentheses, so the
        /// constraint text is returned as rendered and replaced.
        /// </summary>
        public string GenerateSql(QCalculationTemplateConstraints templateConstraints)
        {
            var variables = GetTemplateVariables(templateConstraints.Variables);
            var renderedTemplate = _templateRenderer.Render(templateConstraints.Template, variables);
            renderedTemplate = templateConstraints.TokenReplacers.Aggregate(renderedTemplate, (current, tokenReplacer)
                => tokenReplacer.ReplaceTokensWithExpression(current, this, _tableSchemaResolver));
            return renderedTemplate;
        }

        /// <summary>
        /// Produces ROW_NUMBER() OVER(PARTITION BY p1, p2 followed by the ORDER BY clause, which
        /// starts on a new line); partition columns are rendered through GenerateSqlForExpression.
        /// </summary>
        public string GenerateSql(QRowNumber rowNumber)
        {
            var orderBys = GenerateAllOrderBysSql(rowNumber.OrderBys);
            var partitionBys = rowNumber.PartitionColumns.Select(c => c.GenerateSqlForExpression(this)).Join(", ");
            return "ROW_NUMBER() OVER(PARTITION BY " + partitionBys + " " + orderBys + ")";
        }

        /// <summary>
        /// LEAD with offset 1 returns the value expression from the next row of the same partition
        /// in the given order.
        /// </summary>
        public string GenerateSql(QLead lead)
        {
            var orderBys = GenerateAllOrderBysSql(lead.OrderBys);
            var partitionBys = lead.PartitionColumns.Select(c => c.GenerateSql(this)).Join(", ");
            var maxValueSql = lead.ValueExpression.GenerateSql(this);
            return "LEAD(" + maxValueSql + ", 1) OVER(PARTITION BY " + partitionBys + " " + orderBys + ")";
        }

        /// <summary>
        /// Hashes the expression with MD5, then converts the binary result with style 2, which
        /// gives 32 hex digits without the 0x prefix.
        /// </summary>
        public string GenerateSql(QHash sqlHash)
        {
            var expressionSql = sqlHash.Expression.GenerateSql(this);
            return "CONVERT(NVARCHAR(32), HASHBYTES('MD5', " + expressionSql + "), 2)";
        }

        /// <summary>
        /// Builds template variables recursively: a single expression becomes its SQL string, and a
        /// list of keyed expressions becomes an array of nested variable sets built the same way.
        /// </summary>
        private TemplateVariables GetTemplateVariables(KeyedTemplateExpressions expressions)
        {
            var variables = new TemplateVariables();
            variables.Init(expressions.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Match(
                    e => (OneOf.OneOf<string, TemplateVariables, TemplateVariables[]>)e.GenerateSql(this),
                    es => es.Select(GetTemplateVariables).ToArray())));
            return variables;
        }

        /// <summary>
        /// The statement holds numbered placeholders that are filled with the SQL of the pipeline
        /// tokens in order. Formatting is skipped when there are no tokens, so such a statement
        /// stays exactly as written. The token replacers then run in sequence, each on the previous
        /// result.
        /// </summary>
        public string GenerateSqlForTokenizedQuery(ITokenizedQuery tokenizedQuery)
        {
            var tokenizedStatement = tokenizedQuery.Statement;
            var selectClauses = tokenizedQuery.PipelineTokensProvider.Tokens.Select(GenerateSql).ToArray();
            if (selectClauses.Any())
            {
                tokenizedStatement = tokenizedStatement.FormatWith(selectClauses);
            }

            var finalSql = tokenizedQuery.TokenReplacers.Aggregate(tokenizedStatement, (current, tokenReplacer)
                                  => tokenReplacer.ReplaceTokensWithExpression(current, this, _tableSchemaResolver));
            return finalSql;
        }

        public string GenerateSql(QTable sqlTable)
        {
            return GenerateSql(sqlTable.Id);
        }

        /// <summary>
        /// Returns empty for a null source. A bracketed source without an alias throws, while an
        /// unbracketed one may have no alias.
        /// </summary>
        public string GenerateSqlWithAlias(ISelectSource selectSource)
        {
            if (selectSource == null)
                return string.Empty;

            var alias = selectSource.ResolveAlias(_tableSchemaResolver);
            if (selectSource.RequiresBrackets && alias.IsNullOrEmpty())
                throw new EmptyAliasNotPermittedException();

            var generatedSql = GenerateSql(selectSource);

            // SQL Server does not support the alternate syntax for aliasing select blocks, only table-based sources.
            return generatedSql + 
                (alias.IsNotEmpty() ? 
                        " " +((selectSource is QValues) 
                            ? GenerateAliasExpressionForValues(alias, (QValues)selectSource) 
                            : GenerateAliasExpression(alias)) 
                            : "");
        }

        /// <summary>
        /// Sources that need brackets are rendered by the indented generator inside parentheses,
        /// with the closing one on this level's NewLine; other sources render inline with this
        /// generator.
        /// </summary>
        private string GenerateSql(ISelectSource selectSource)
        {
            if (selectSource.RequiresBrackets)
            {
                var indentedGenerator = Indented();
                return "(" + indentedGenerator.NewLine + selectSource.GenerateSelectSourceSql(indentedGenerator) + NewLine + ")";
            }

            return selectSource.GenerateSelectSourceSql(this);
        }
    }


}
