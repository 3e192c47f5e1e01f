/*
 * String condition whose operand is a column, fixed at construction; the constraint generator
 * renders it.
 */
namespace ObmeDor.SqlGraph
{
    public class QStringColumnCondition
      : QStringCondition
    {
        public QStringColumnCondition (QColumn column)
        {
            Column = column;
        }

        public QColumn Column { get; }

        public override string GenerateSql (IConstraintSqlGenerator generator)
        {
            return generator.GenerateSql (this);
        }
    }
}
