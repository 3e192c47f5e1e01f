namespace Pelvazo.DataSource.DynamicsBCCloud.Api.Dto
{
    /// <summary>
    /// One dimension table mapping, as GetAllMappings returns it: a table whose rows carry a dimension set
    /// (the connector records these names as the tables linked to the dimension set entries).
    /// </summary>
    public class DynamicsBcCloudTableMapping
    {
        public string TableName { get; set; }
    }
}
