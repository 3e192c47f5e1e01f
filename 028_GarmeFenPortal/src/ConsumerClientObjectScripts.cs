/*
 * Consumer-side ClientObjectScripts that hands the injected client object builders and the caching
 * script factory to the base class unchanged, adding nothing of its own.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.ScriptLoaders;

namespace GarmeFen.Portal
{
    public class ConsumerClientObjectScripts : ClientObjectScripts
    {
        public ConsumerClientObjectScripts(
            IEnumerable < IClientObjectBuilder > clientObjectBuilders,
            ICachingClientObjectScriptFactory scriptFactory) : base(
            clientObjectBuilders,
            scriptFactory)
        {
        }
    }
}
