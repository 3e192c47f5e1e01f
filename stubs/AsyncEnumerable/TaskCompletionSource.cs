// Stand-in for the Dasync AsyncEnumerator package (not served here): the switch that turns off reuse of
// TaskCompletionSource objects between item hand-offs.
namespace Dasync.Collections.Internals
{
    public static class TaskCompletionSource
    {
        /// <summary>
        /// Turns off reuse of TaskCompletionSource objects. This replacement makes a fresh one for every hand-off
        /// anyway, so there is nothing to turn off.
        /// </summary>
        public static void DisableTaskCompletionSourceReUse()
        {
        }
    }
}
