using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.SqlGraph;

/// <summary>
/// Turns the constraints of a query graph (WHERE, ON, HAVING and WHEN conditions) into SQL text.
/// </summary>
public interface IConstraintSqlGenerator
{
    string GenerateSql(QCompositeConstraint sqlCompositeConstraint);

    string GenerateSql(QNotConstraint sqlConstraint);

    string GenerateSql(QTwoExpressionConstraint sqlConstraint);

    string GenerateSql(QNullConstraint sqlConstraint);

    string GenerateSql(QContainsConstraint sqlConstraint);

    string GenerateSql(QStartsWithConstraint sqlConstraint);

    string GenerateSql(QEndsWithConstraint sqlConstraint);

    string GenerateSql(QInConstraint sqlConstraint);

    string GenerateSql(QStringValueCondition sqlCondition);

    string GenerateSql(QStringColumnCondition sqlCondition);

    string GenerateSql(QMatchConstraint sqlConstraint);

    string GenerateSql(QCalculationTemplateConstraints templateConstraints);
}
