/*
 * Gets a typed setting for one organization; TSetting must be an ISetting over IOrgSettingsStore.
 */
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Persistence.Sql
{
	public interface IOrganizationSettingFactory
	{
		TSetting GetSetting<TSetting>(OrganizationId organizationId)
			where TSetting : ISetting<IOrgSettingsStore>;
	}	
}
