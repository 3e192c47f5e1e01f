/*
 * Signals a machine-wide named event when an app domain with a given app id starts, and raises
 * ConflictingAppDomainStarted, with a null sender, once a later domain with the same id signals
 * it.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Portal
{
    public static class ConflictingAppDomainMonitor
    {
        public static event EventHandler ConflictingAppDomainStarted;

        public static void Initialize(string appDomainAppId)
        {
            EventWaitHandle signal;

            // Backslashes become dashes, so the only backslash left in the name is the one after
            // the Global prefix.
            var id = appDomainAppId.Replace('\\', '-');
            var eventId = @"Global\AppStarted-" + id;

            if (!EventWaitHandle.TryOpenExisting(
                eventId,
                EventWaitHandleRights.Synchronize | EventWaitHandleRights.Modify,
                out signal))
            {
                // Synchronize and Modify rights are granted to the World SID, so processes under
                // other accounts can open the event.
                var rule = new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    EventWaitHandleRights.Synchronize | EventWaitHandleRights.Modify,
                    AccessControlType.Allow);

                var security = new EventWaitHandleSecurity();
                security.AddAccessRule(rule);

                bool createdNew;
                signal = new EventWaitHandle(false, EventResetMode.AutoReset,
                    eventId, out createdNew, security);
            }

            // Set wakes a domain already waiting, and Reset clears the signal so this domain's own
            // wait below is not released by it.
            signal.Set();
            signal.Reset();
            Task.Run(() => WaitForConflictingAppDomain(signal));
        }

        static void WaitForConflictingAppDomain(EventWaitHandle handle)
        {
            handle.WaitOne();
            ConflictingAppDomainStarted?.Invoke(null, EventArgs.Empty);
        }
    }
}
