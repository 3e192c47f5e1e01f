/*
 * Supplies the client-side script objects for upgrade pages. A new instance is made per
 * dependency. The base class receives the Pelvazo variables builder and then the feature-switch
 * builder, in that order, along with the caching script factory.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.ScriptLoaders;


namespace GarmeFen.Portal.Helpers
{
	[InstancePerDependency(As = new[] { typeof(IUpgradeClientObjectScripts) })]
	public class UpgradeClientObjectScripts : ClientObjectScripts, IUpgradeClientObjectScripts
	{
		public UpgradeClientObjectScripts(IPelvazoVariablesClientObjectBuilder pelvazoVariables, 
			AvailableFeatureSwitchesClientObjectBuilder featureSwitchesClientObjectBuilder,
			ICachingClientObjectScriptFactory scriptFactory)
			: base(new IClientObjectBuilder[] { pelvazoVariables, featureSwitchesClientObjectBuilder }, scriptFactory)
		{
		}
	}
}
