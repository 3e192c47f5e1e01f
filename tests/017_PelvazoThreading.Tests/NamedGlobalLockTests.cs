/*
 * Checks a machine-wide named lock. While one holder has it, a second Create for the same name
 * fails with TimeoutException, and after release the name can be taken again. On Mono, a
 * not-supported error from the first Create marks the test as skipped rather than passed.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace Pelvazo.Threading.Tests
{
    public class NamedGlobalLockTests
    {
        [SkippableFact]
        public async Task A_machine_wide_named_lock_times_out_while_held_and_is_free_after_release()
        {
            // The GUID makes the name unique, so separate runs or processes do not contend for the
            // same lock.
            var name = "test-" + Guid.NewGuid();
            IDisposable held = null;
            try
            {
                held = await NamedGlobalLock.Create(name, TimeSpan.FromSeconds(5));
            }
            catch (Exception e) when (Type.GetType("Mono.Runtime") != null && (e is NotSupportedException || e is NotImplementedException || e is PlatformNotSupportedException))
            {
                // Skipped, not passed: this job needs Windows named kernel semaphores with access control.
                Skip.If(true, $"NamedGlobalLock uses a named Windows semaphore with access rules, which Mono does not support ({e.GetType().Name}: {e.Message})");
            }

            // This attempt runs while `held` is still owned, so only the short wait is spent
            // before it fails.
            await Assert.ThrowsAsync<TimeoutException>(() => NamedGlobalLock.Create(name, TimeSpan.FromMilliseconds(100)));
            held.Dispose();
            (await NamedGlobalLock.Create(name, TimeSpan.FromSeconds(5))).Dispose();
        }
    }
}
