/*
 * Summary of a query loader: the query text, the data source id and its refresh setting
 * collection.
 */
namespace ObmeDor.SerializationModel
{
    public class SFromDataSourceQueryLoaderSettingSummary
    {
        public string Query { get; set; }

        public string DataSourceId { get; set; }

        public SDataSourceSettingCollection DataSourceRefreshSettings { get; set; }
    }
}
