/*
 * Answers whether reporting is licensed. The answer comes from one container-wide instance,
 * registered only under its judge interface.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;
using ObmeDor.Core;

namespace ObmeDor.UI
{
	[SingleInstance(As = new[] { typeof(IIsLicensedForReportingFeatureJudge) })]
	public class IsLicensedForReportingFeatureJudge : IIsLicensedForReportingFeatureJudge
	{
		public IsLicensedForReportingFeatureJudge(ILicensedFeaturesProvider licensedFeaturesProvider)
		{
			_licensedFeaturesProvider = licensedFeaturesProvider;
		}

		// Nothing is cached: each read asks the provider again, so a license change shows on the
		// next check.
		public bool IsLicensedForReportingFeature => _licensedFeaturesProvider.IsLicensed("Feature.Reporting");

		readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
	}
}
