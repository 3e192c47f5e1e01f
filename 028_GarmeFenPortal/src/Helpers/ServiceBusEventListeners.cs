/*
 * Two service-bus listeners that pass settings-changed events on to every observer the container
 * injects. One handles system-wide settings and passes the list of changed setting names. The
 * other handles organization settings and passes the organization id as well. Each is a single
 * instance and keeps the observer sequence it was constructed with.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers
{
   [SingleInstance(As = new[] { typeof(IBusEventListener<ISystemSettingsChangedEvent>) })]
   public class SettingsChangedBusEventListener : IBusEventListener<ISystemSettingsChangedEvent>
   {
      private IEnumerable<ISettingsChangedObserver> _settingsChangedListeners;

      public SettingsChangedBusEventListener([NotNull]IEnumerable<ISettingsChangedObserver> settingsChangedListeners)
      {
         _settingsChangedListeners = settingsChangedListeners;
      }

      public void Handle(ISystemSettingsChangedEvent busEvent)
      {
         NotifyListeners(busEvent.ChangedSettings);
      }

      private void NotifyListeners(IList<string> changedSettings)
      {
         // Every observer receives the same list of changed setting names from the event.
         _settingsChangedListeners.ForEach(l => l.OnNext(changedSettings));
      }
   }

   [SingleInstance(As = new[] { typeof(IBusEventListener<IOrganizationSettingsChangedEvent>) })]
   public class OrganizationSettingsChangedBusEventListener : IBusEventListener<IOrganizationSettingsChangedEvent>
   {
      private IEnumerable<IOrganizationSettingsChangedObserver> _organizationSettingsChangedListeners;

      public OrganizationSettingsChangedBusEventListener([NotNull] IEnumerable<IOrganizationSettingsChangedObserver> organizationSettingsChangedListeners)
      {
         _organizationSettingsChangedListeners = organizationSettingsChangedListeners;
      }

      public void Handle(IOrganizationSettingsChangedEvent busEvent)
      {
         NotifyListeners(busEvent.OrganizationId, busEvent.ChangedSettings);
      }

      private void NotifyListeners(OrganizationId organizationId, IList<string> changedSettings)
      {
         // The organization id goes with the list, so observers can tell whose settings changed.
         _organizationSettingsChangedListeners.ForEach(l => l.OnNext(organizationId, changedSettings));
      }
   }
}
