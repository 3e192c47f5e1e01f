/*
 * Summary of a table loader: the data source id, the refresh setting collection, and the schema
 * and table it reads.
 */
namespace ObmeDor.SerializationModel
{
    public class SFromDataSourceTableLoaderSettingSummary
    {
        public string DataSourceId { get; set; }
        public SDataSourceSettingCollection DataSourceRefreshSettings { get; set; }
        public string Schema { get; set; }
        public string Table { get; set; }
    }
}
