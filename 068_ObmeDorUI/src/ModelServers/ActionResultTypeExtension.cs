using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Actions;

namespace ObmeDor.UI.ModelServers
{
    public static class ActionResultTypeExtension
    {
        /// <summary>
        /// Only Success and Fail have a mapping; any other value, including members added to the
        /// enum later, falls through to Inactive.
        /// </summary>
        public static Status ToStatus(this ActionResultType result)
        {
            switch (result)
            {
                case ActionResultType.Success: return Status.Healthy;
                case ActionResultType.Fail: return Status.Problems;
                default: return Status.Inactive;
            }
        }
    }
}
