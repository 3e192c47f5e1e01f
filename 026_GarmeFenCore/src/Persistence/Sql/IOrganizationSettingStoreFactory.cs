/*
 * Creates the IOrgSettingsStore for one OrganizationId, the store type that
 * ISetting<IOrgSettingsStore> settings are built over.
 */
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Persistence.Sql
{
	public interface IOrganizationSettingStoreFactory
	{
		IOrgSettingsStore CreateStore(OrganizationId organizationId);
	}
}
