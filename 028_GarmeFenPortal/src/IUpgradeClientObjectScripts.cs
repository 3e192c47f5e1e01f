using Pelvazo.Web.Core.ScriptLoaders;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The client object scripts of the upgrade (startup progress) page: UpgradeClientObjectScripts.
    /// </summary>
    public interface IUpgradeClientObjectScripts : IClientObjectScripts
    {
    }
}
