/*
 * A data source counts as additional when its parent's exact runtime type is DataSourceResource. A
 * parent of a subclass does not count, because GetType is compared for equality.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Serialization.Converters;
using Pelvazo.Security;
using Resource = GarmeFen.Core.Resources.Resource;

namespace ObmeDor.UI.Resources
{
    public static class DataSourceResourceExtensions
    {
        public static bool IsAdditionalDataSource(this DataSourceResource dataSourceResource)
        {
            return dataSourceResource.Parent.GetType() == typeof (DataSourceResource);
        }
    }
}
