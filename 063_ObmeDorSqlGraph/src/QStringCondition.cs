/*
 * Base for the operands of string constraints; each concrete subclass renders itself.
 */
namespace ObmeDor.SqlGraph
{
    public abstract class QStringCondition
    {
        public abstract string GenerateSql (IConstraintSqlGenerator generator);
    }
}
