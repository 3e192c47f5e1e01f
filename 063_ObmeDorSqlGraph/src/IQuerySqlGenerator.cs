using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.SqlGraph;

/// <summary>
/// Turns the nodes of a query graph into SQL text of one warehouse dialect. Each node hands itself to
/// the overload for its own type (double dispatch), so a dialect decides the text of every node.
/// </summary>
public interface IQuerySqlGenerator : IIdentifierSqlGenerator
{
    string GenerateSql(QLiteral sqlLiteral);

    string GenerateSql(ITableId table);

    /// <summary>
    /// Only a top-level union or select carries the WITH clause of all the common table expressions
    /// beneath it.
    /// </summary>
    string GenerateSql(QUnion sqlUnion, bool isTopLevel);

    string GenerateSql(QSelect sqlSelect, bool isTopLevel);

    string GenerateSql(QStatementQuery sqlStatementQuery);

    string GenerateSql(QValues values);

    /// <summary>
    /// As an expression the column is its bare expression; in a select list it also gets its alias.
    /// </summary>
    string GenerateSql(QExpressionColumn column, bool isUsedAsExpression);

    string GenerateSql(QColumn sqlColumn);

    string GenerateSql(QTable sqlTable);

    string GenerateSql(QJoin sqlJoin);

    string GenerateSql(QOrderBy sqlItem);

    string GenerateSql(QConcat sqlConcat);

    string GenerateSql(QCoalesce sqlCoalesce);

    string GenerateSql(QRowCount sqlRowCount);

    string GenerateSql(QUtcDate utcDate);

    string GenerateSql(QAggregateExpression sqlAggregation);

    string GenerateSql(QCase sqlCase);

    string GenerateSql(QSwitch sqlSwitch);

    string GenerateSql(QStringLength sqlStringLength);

    string GenerateSql(QIsNull sqlIsNull);

    string GenerateSql(QCalculationExpression calculationExpression);

    string GenerateSql(QTimeZoneConversionExpression timeZoneConversionExpression);

    string GenerateSql(QGreatestExpression greatestExpression);

    string GenerateSql(QDateDiff dateDiff);

    string GenerateSql(QDateAdd dateAdd);

    string GenerateSql(QDateFormat dateFormat);

    string GenerateSql(QNegate sqlNegate);

    string GenerateSql(QCast sqlCast);

    string GenerateSql(QCalculationTemplate template);

    string GenerateSql(QHash sqlHash);

    string GenerateSql(QRowNumber rowNumber);

    string GenerateSql(QLead lead);
}
