/*
 * Resource type that holds a raw JSON string. It is marked obsolete and is kept so that resource
 * upgrades can still load it.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(DataSourceOAuthTokensResourceTypeInfo))]
    [System.Obsolete("Still exists for resource upgrades")]
    public class DataSourceOAuthTokensResource : Resource
    {
        public string JsonString { get; set; }
    }
}
