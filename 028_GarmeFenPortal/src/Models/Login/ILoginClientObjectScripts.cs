using Pelvazo.Web.Core.ScriptLoaders;

namespace GarmeFen.Portal.Models.Login
{
    /// <summary>
    /// The client object scripts of the sign-in page: LoginClientObjectScripts.
    /// </summary>
    public interface ILoginClientObjectScripts : IClientObjectScripts
    {
    }
}
