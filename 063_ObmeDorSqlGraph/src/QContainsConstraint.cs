/*
 * A string constraint whose SQL comes from the generator's overload for QContainsConstraint; the
 * base class holds the expression and the condition.
 */
namespace ObmeDor.SqlGraph
{
    public class QContainsConstraint : QStringConstraint
    {
        public QContainsConstraint(IExpression expression, QStringCondition value)
            : base(expression, value)
        {
        }

        public override string GenerateSql(IConstraintSqlGenerator generator)
        {
            return generator.GenerateSql(this);
        }
    }
}
