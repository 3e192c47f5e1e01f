/*
 * Truncate statement for one table, rendered by the modify generator.
 */
namespace ObmeDor.SqlGraph
{
    public class QTruncate : IModifySql
    {
        public QTruncate (ITableId table)
        {
            Table = table;
        }

        /// <summary>
        /// Settable, so the target can change after construction.
        /// </summary>
        public ITableId Table { get; set; }

        public string GenerateSql (IModifySqlGenerator generator)
        {
            return generator.GenerateSql (this);
        }
    }
}
