/*
 * Declares a resource type tied to its type info by attribute, whose defaults step leaves
 * everything unchanged.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources
{
	[ResourceTypeInfo(typeof(DataSourceMetadataResourceTypeInfo))]
	public class DataSourceMetadataResource : Resource
	{
		public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
		{
		}
	}
}
