namespace Pelvazo.DataSourceProcess.Api.Dto
{
    /// <summary>
    /// One column of a table or query result in its transfer form.
    /// </summary>
    public class SourceColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public DataType DataType { get; set; }
        public bool IsKey { get; set; }
        public bool IsRequired { get; set; }
        public bool IsSystem { get; set; }
        /// <summary>
        /// The column is read even when only deleted rows are fetched.
        /// </summary>
        public bool IsRequiredForDeletes { get; set; }
    }
}
