using System.Collections.Generic;
using GarmeFen.Core.Security;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>Broadcast when system settings change; carries the changed keys.</summary>
    public interface ISystemSettingsChangedEvent : IBusEvent
    {
        IList<string> ChangedSettings { get; }
    }

    /// <summary>Broadcast when one organisation's settings change; carries the changed keys.</summary>
    public interface IOrganizationSettingsChangedEvent : IBusEvent
    {
        OrganizationId OrganizationId { get; }
        IList<string> ChangedSettings { get; }
    }
}
