using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Actions;

namespace ObmeDor.UI.ModelServers
{
    public static class ActionResultTypeExtension
    {
        /// <summary>
        /// Only Success and Failed have a mapping; any other value, including members added to the
        /// enum later, falls through to Warning.
        /// </summary>
        public static Status ToStatus(this ActionResultType result)
        {
            switch (result)
            {
                case ActionResultType.Success: return Status.Pass;
                case ActionResultType.Failed: return Status.Fail;
                default: return Status.Warning;
            }
        }
    }
}
