/*
 * Declares turning a client object builder into a script.
 */
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.ScriptLoaders
{
    public interface IClientObjectScriptFactory
    {
        IScript CreateScript(IClientObjectBuilder clientObjectBuilder);
    }
}
