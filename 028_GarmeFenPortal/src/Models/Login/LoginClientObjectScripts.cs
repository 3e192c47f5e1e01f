using Pelvazo.Web.Core;
using Pelvazo.Web.Core.ScriptLoaders;

namespace GarmeFen.Portal.Models.Login
{
    public class LoginClientObjectScripts : ClientObjectScripts, ILoginClientObjectScripts
    {
        /// <summary>
        /// The login page gets only these four builders, in this order: text entries, tooltips, Pelvazo
        /// variables and feature switches. Scripts come through the caching factory.
        /// </summary>
        public LoginClientObjectScripts(
            LoginTextEntriesClientObjectBuilder textEntries,
            LoginTooltipsClientObjectBuilder tooltips,
            IPelvazoVariablesClientObjectBuilder pelvazoVariables,
            AvailableFeatureSwitchesClientObjectBuilder featureSwitchesClientObjectBuilder,
            ICachingClientObjectScriptFactory scriptFactory) : base(new Pelvazo.Web.Core.Scripts.IClientObjectBuilder[] { textEntries, tooltips, pelvazoVariables, featureSwitchesClientObjectBuilder }, scriptFactory)
        {
        }
    }
}
