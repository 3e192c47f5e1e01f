namespace Pelvazo.DataSource.Sage300.Api.Dto
{
    /// <summary>
    ///     Holds the identifier of a database table.
    /// </summary>
    public class TableId
    {
        /// <summary>
        ///     The name of the schema
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        ///     The name of the table
        /// </summary>
        public string Table { get; set; }
    }
}
