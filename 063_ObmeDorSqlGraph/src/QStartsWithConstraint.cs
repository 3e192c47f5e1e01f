/*
 * Starts-with string constraint; the constraint generator writes its SQL.
 */
namespace ObmeDor.SqlGraph
{
    public class QStartsWithConstraint
      : QStringConstraint
    {
        public QStartsWithConstraint
        (
            IExpression expression
          , QStringCondition value
        )
            : base (expression, value)
        {
        }

        public override string GenerateSql (IConstraintSqlGenerator generator)
        {
            // Passing this as the concrete type selects the generator's starts-with overload.
            return generator.GenerateSql (this);
        }
    }
}
