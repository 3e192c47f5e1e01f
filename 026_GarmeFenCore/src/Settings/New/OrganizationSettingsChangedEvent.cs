/*
 * Bus event recording which organization's settings changed and the keys of those settings, with
 * both fixed at construction.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Settings.New
{
    internal class OrganizationSettingsChangedEvent : IOrganizationSettingsChangedEvent
    {
        public OrganizationSettingsChangedEvent(OrganizationId organizationId, IEnumerable<string> changedSettings)
        {
            OrganizationId = organizationId;
            // ToList reads the sequence once, so a lazy or later-changed source cannot alter the
            // event's key list.
            ChangedSettings = changedSettings.ToList();
        }

        public OrganizationId OrganizationId { get; }
        public IList<string> ChangedSettings { get; }
    }
}
