using System;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The ids of the two policies every portal database holds (the global policy, over all
    /// organisations, and the policy of system resources), and the policy helper for code outside
    /// dependency injection (the container's start sets Static).
    /// </summary>
    public static class PolicyHelper
    {
        public static readonly Guid GlobalPolicyId = new Guid("5E0B8A4C-1B57-4C43-9F0E-6A0C2D7E1F01");

        public static readonly Guid SystemResourcePolicyId = new Guid("5E0B8A4C-1B57-4C43-9F0E-6A0C2D7E1F02");

        public static Policy SystemResourcePolicy { get; } = new Policy { Id = SystemResourcePolicyId };

        public static IPolicyHelper Static { get; set; }
    }
}
