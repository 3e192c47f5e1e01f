/*
 * Builds the admin set of client-object scripts by passing five builders (text entries, variables,
 * API model, SVGs and available feature switches) and the caching script factory to the
 * ClientObjectScripts base, which does all the work.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.ScriptLoaders;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Registered per dependency, so each resolution of IAdminClientObjectScripts creates a new
    /// instance; the base receives the builders in the order listed below.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IAdminClientObjectScripts) })]
    public class AdminClientObjectScripts : ClientObjectScripts, IAdminClientObjectScripts
    {
        public AdminClientObjectScripts(TextEntriesClientObjectBuilder textEntriesClientObjectBuilder, 
            IPelvazoVariablesClientObjectBuilder pelvazoVariablesClientObjectBuilder, 
            ApiModelClientObjectBuilder apiModelClientObjectBuilder,
            SvgsClientObjectBuilder svgsClientObjectBuilder, 
            AvailableFeatureSwitchesClientObjectBuilder featureSwitchesClientObjectBuilder,
            ICachingClientObjectScriptFactory scriptFactory) : base(
                new List<IClientObjectBuilder>
                {
                    textEntriesClientObjectBuilder, 
                    pelvazoVariablesClientObjectBuilder, 
                    apiModelClientObjectBuilder,
                    svgsClientObjectBuilder, 
                    featureSwitchesClientObjectBuilder
                }, scriptFactory)
        {
        }
    }
}
