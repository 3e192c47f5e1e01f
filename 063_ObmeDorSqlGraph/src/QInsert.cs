namespace ObmeDor.SqlGraph
{
    /// <summary>
    /// Holds only the target table; the generator writes the whole insert text.
    /// </summary>
    public class QInsert
      : QModifyTable
    {
        public QInsert (ITableId table)
            : base (table)
        {
        }

        public override string GenerateSql (IModifySqlGenerator generator)
        {
            return generator.GenerateSql (this);
        }
    }
}
