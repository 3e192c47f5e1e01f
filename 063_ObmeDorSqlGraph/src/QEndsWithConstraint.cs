/*
 * Ends-with string constraint; the constraint generator writes its SQL.
 */
namespace ObmeDor.SqlGraph
{
    public class QEndsWithConstraint
      : QStringConstraint
    {
        public QEndsWithConstraint
        (
            IExpression expression
          , QStringCondition value
        )
            : base (expression, value)
        {
        }

        public override string GenerateSql (IConstraintSqlGenerator generator)
        {
            // Passing this as the concrete type selects the generator's ends-with overload.
            return generator.GenerateSql (this);
        }
    }
}
