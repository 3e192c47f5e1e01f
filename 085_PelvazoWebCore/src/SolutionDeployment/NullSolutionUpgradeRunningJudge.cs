using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.SolutionDeployment
{
	/// <summary>
	/// Judge that never reports a resource as being in the middle of an upgrade.
	/// </summary>
	[InstancePerDependency]
	public class NullSolutionUpgradeRunningJudge :
	  ISolutionUpgradeRunningJudge
	{
		// Methods
		public bool IsUndergoingUpgrade(IResourceReference resource)
		{
			// Always false whatever the resource, null included; the argument is never read.
			return false;
		}
	}
}
