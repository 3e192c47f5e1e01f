/*
 * Forwards each license-changed bus event to every injected license-changed observer. The event's
 * contents are not passed on: observers receive a bare OnNext and must look up the new license
 * state themselves.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using GarmeFen.Core;
using GarmeFen.Core.Licensing;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IBusEventListener<ILicenseChangedEvent>) })]
    class LicenseChangedBusEventListener : IBusEventListener<ILicenseChangedEvent>
    {
        public LicenseChangedBusEventListener(IEnumerable<ILicenseChangedObserver> licensedChangedListeners)
        {
            _licenseChangedListeners = licensedChangedListeners;
        }

        public void Handle(ILicenseChangedEvent busEvent)
        {
            // Observers are called in the order the container supplied them.
            _licenseChangedListeners.ForEach(l => l.OnNext());
        }

        private readonly IEnumerable<ILicenseChangedObserver> _licenseChangedListeners;
    }
}
