using Pelvazo.Web.Core.ScriptLoaders;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The client object scripts of the administration page: AdminClientObjectScripts.
    /// </summary>
    public interface IAdminClientObjectScripts : IClientObjectScripts
    {
    }
}
