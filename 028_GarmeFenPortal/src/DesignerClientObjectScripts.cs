/*
 * Designer-side ClientObjectScripts: the injected builders, with DebugVariablesClientObjectBuilder
 * appended after them, go to the base class together with the caching script factory.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Models;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.ScriptLoaders;

namespace GarmeFen.Portal
{
    public class DesignerClientObjectScripts : ClientObjectScripts
    {
        public DesignerClientObjectScripts(
            IEnumerable<IClientObjectBuilder> clientObjectBuilders, 
            DebugVariablesClientObjectBuilder debugVariables, 
            ICachingClientObjectScriptFactory scriptFactory) : 
            base(clientObjectBuilders.Append(debugVariables), scriptFactory)
        {
        }
    }
}
