/*
 * Having clause rendered by building a subclass-supplied two-expression constraint and handing it
 * to the constraint generator.
 */
namespace ObmeDor.SqlGraph
{
    public abstract class QHaving
    {
        protected abstract QTwoExpressionConstraint GenerateConstraint ();

        public string GenerateSql (IConstraintSqlGenerator generator)
        {
            return generator.GenerateSql (GenerateConstraint ());
        }
    }
}
