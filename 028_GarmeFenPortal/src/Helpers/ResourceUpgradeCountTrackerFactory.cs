/*
 * Creates one upgrade count tracker per organization and resource count. The factory is registered
 * as a single instance. Every tracker it creates is given that one shared application upgrade
 * progress tracker, along with the organization's localized name and the count.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Security;


namespace GarmeFen.Portal.Helpers
{
	[SingleInstance(As = new[] {typeof (IResourceUpgradeCountTrackerFactory)})]
	public class ResourceUpgradeCountTrackerFactory : IResourceUpgradeCountTrackerFactory
	{
		private readonly IApplicationUpgradeProgressTracker _applicationUpgradeProgressTracker;

		public ResourceUpgradeCountTrackerFactory(IApplicationUpgradeProgressTracker applicationUpgradeProgressTracker)
		{
			_applicationUpgradeProgressTracker = applicationUpgradeProgressTracker;
		}

		public IResourceUpgradeCountTracker CreateResourceUpgradeCountTracker(Organization organization, int
		                                                                                                 	numberOfResourcesToUpgrade)
		{
			// A null organization throws NullReferenceException here, when LocalizedName is read.
			return new ResourceUpgradeCountTracker(_applicationUpgradeProgressTracker, organization.LocalizedName,
			                                       numberOfResourcesToUpgrade);
		}
	}
}
