using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>Told the names of the system settings that changed (fanned out from the settings-changed bus event).</summary>
    public interface ISettingsChangedObserver
    {
        void OnNext(IList<string> changedSettings);
    }

    /// <summary>Told the names of one organisation's settings that changed.</summary>
    public interface IOrganizationSettingsChangedObserver
    {
        void OnNext(OrganizationId organizationId, IList<string> changedSettings);
    }
}
