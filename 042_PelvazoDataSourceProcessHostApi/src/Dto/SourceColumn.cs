namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    /// <summary>
    /// One column a table depends on, in its transfer form.
    /// </summary>
    public class SourceColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public DataType DataType { get; set; }
        public bool IsKey { get; set; }
        public bool IsRequired { get; set; }
    }
}
