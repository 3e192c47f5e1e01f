// Stand-in for the Dasync AsyncEnumerator package (not served here): the switch that turns off reuse of
// TaskCompletionSource objects between item hand-offs.
namespace Dasync.Collections.Internals
{
    public static class TaskCompletionSource
    {
        /// <summary>True once reuse is turned off.</summary>
        public static bool ReUseDisabled { get; private set; }

        /// <summary>
        /// Turns off reuse of TaskCompletionSource objects. This replacement makes a fresh one for every hand-off
        /// anyway, so the call only records the choice.
        /// </summary>
        public static void DisableTaskCompletionSourceReUse() => ReUseDisabled = true;
    }
}
