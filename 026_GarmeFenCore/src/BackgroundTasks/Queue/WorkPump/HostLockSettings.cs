using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
    /// <summary>
    /// These settings will be processed by the <see cref="HostLockedPump"/> to control the behavior of how many work items can be handled concurrently
    /// or, in certain scenarios, if certain workitems can ignore this rule and execute even if the max parallel process limit has been reached.
    /// </summary>
    public class HostLockSettings
    {
        public HostLockSettings(int maxParallelProcesses, int? maxParallelPublicationRuleRecipientThreads)
        {
            MaxParallelProcesses = maxParallelProcesses;
            // Null means no separate recipient thread limit is set; the other limit has no such
            // option.
            MaxParallelPublicationRuleRecipientThreads = maxParallelPublicationRuleRecipientThreads;
        }

        public int MaxParallelProcesses { get; }
        public int? MaxParallelPublicationRuleRecipientThreads { get; }
    }
}
