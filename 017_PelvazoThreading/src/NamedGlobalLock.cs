/*
 * Provides an exclusive lock shared across processes on the machine. A named OS semaphore with one
 * slot is opened or created and granted to all users, then waited on off the calling thread. The
 * returned IDisposable releases and closes the semaphore. Failing to get the slot within the
 * timeout throws TimeoutException.
 */
using System;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Text;

namespace Pelvazo.Threading;

public static class NamedGlobalLock {
    public static async Task<IDisposable> Create(string name, TimeSpan timeSpan) {
        // The Global\ prefix puts the semaphore in the namespace shared by all sessions, so
        // processes in different sessions contend for the same slot.
        var semaphore = new Semaphore(1, 1, "Global\\GarmeFen" + name.SHA512Hash(), out _);

        semaphore.SetAccessControl(CreateSemaphoreSecurity());

        try {
            // WaitOne blocks, so it runs inside Task.Run to keep the caller's thread free; the
            // false argument is exitContext.
            var obtainedLock = await Task.Run(() => semaphore.WaitOne(timeSpan, false)).ConfigureAwait(false);
            if (!obtainedLock) {
                throw new TimeoutException("Timeout waiting for exclusive access on NamedGlobalLock for " + name);
            }

            return new ObtainedNamedGlobalLock(semaphore);
        }
        catch (AbandonedMutexException) {
            return new ObtainedNamedGlobalLock(semaphore);
        }
        catch (Exception) {
            // On a timeout or any other failure the handle is closed before rethrowing, so only a
            // successful call hands the semaphore to the caller.
            semaphore.Dispose();
            throw;
        }
    }

    private class ObtainedNamedGlobalLock : IDisposable{
        private Semaphore _semaphore;

        public ObtainedNamedGlobalLock(Semaphore semaphore) {
            _semaphore = semaphore;
        }

        public void Dispose() {
            _semaphore.Release();
            _semaphore.Dispose();
        }
    }

    private static System.Security.AccessControl.SemaphoreSecurity CreateSemaphoreSecurity()
    {
        // Allow every user on the machine to access the semaphore
        var semSec = new System.Security.AccessControl.SemaphoreSecurity();
        var rule = new System.Security.AccessControl.SemaphoreAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    System.Security.AccessControl.SemaphoreRights.FullControl,
                    System.Security.AccessControl.AccessControlType.Allow);
        semSec.AddAccessRule(rule);
        return semSec;
    }
}
