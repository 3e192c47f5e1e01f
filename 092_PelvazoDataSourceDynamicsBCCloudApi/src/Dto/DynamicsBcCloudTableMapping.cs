namespace Pelvazo.DataSource.DynamicsBCCloud.Api.Dto
{
    /// <summary>
    /// One dimension table mapping, as GetAllMappings returns it. The connector's files read none
    /// of its members yet, so it carries none.
    /// </summary>
    public class DynamicsBcCloudTableMapping
    {
    }
}
