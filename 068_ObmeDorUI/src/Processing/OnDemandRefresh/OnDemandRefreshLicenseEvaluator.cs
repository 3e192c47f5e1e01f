/*
 * Maps two licensed features to an on-demand refresh level: unlicensed, designers only, or all
 * users. Autofac registers it as one shared instance, exposed only as
 * IOnDemandRefreshLicenseEvaluator.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.OnDemandRefresh
{
	[SingleInstance(As = new[] { typeof(IOnDemandRefreshLicenseEvaluator) })]
	public class OnDemandRefreshLicenseEvaluator : IOnDemandRefreshLicenseEvaluator
	{
		private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;

		public OnDemandRefreshLicenseEvaluator(ILicensedFeaturesProvider licensedFeaturesProvider)
		{
			_licensedFeaturesProvider = licensedFeaturesProvider;
		}

		public OnDemandRefreshLicenseStatus GetOnDemandRefreshLicenseStatus()
		{
			// Without the base feature, the consumer feature is never checked, so it grants
			// nothing on its own.
			if (!_licensedFeaturesProvider.IsLicensed("Feature.OnDemandRefresh"))
			{
				return OnDemandRefreshLicenseStatus.Unlicensed;
			}


			// The base licence without the consumer feature gives DesignersOnly; both features give
			// AllUsers.
			if (!_licensedFeaturesProvider.IsLicensed("Feature.ConsumerOnDemandRefresh"))
			{
				return OnDemandRefreshLicenseStatus.DesignersOnly;
			}

			return OnDemandRefreshLicenseStatus.AllUsers;
		}
	}
}
