using System.ComponentModel;
using Pelvazo.Localization;
using Pelvazo.Query.Connections;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// Indicates the action to take when recoginzing a cube in Deploy mode.
    /// </summary>
    [LocalizableEnum(typeof(DeployActionText))]
    [DefaultValue(DeployAction.DoNotDeploy)]
    public enum DeployAction
    {
        /// <summary>
        /// DoNotDeploy is 0, matching both the DefaultValue attribute and default(DeployAction).
        /// </summary>
        DoNotDeploy,
        Deploy
    }
}
