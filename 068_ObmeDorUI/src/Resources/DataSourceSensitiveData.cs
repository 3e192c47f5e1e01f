using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    ///     Binary stored result of the sensitive data
    /// </summary>
    [ResourceTypeInfo(typeof(DataSourceSensitiveDataResourceTypeInfo))]
    public class DataSourceSensitiveData : Blob
    {
    }
}
