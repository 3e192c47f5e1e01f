/*
 * Combines the feature switches that the helper extracts from three switch-holding types into one
 * sequence. Each read of Switches calls the helper again for every type and chains the results in
 * a fixed order: modeller, modeller core, then solution upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI
{
	/// <summary>
	/// Registered as itself and as IFeatureSwitchProvider, so the portal's AvailableFeatureSwitches takes its switches.
	/// </summary>
	[SingleInstance]
	public class ModellerFeatureSwitchesProvider : IFeatureSwitchProvider
	{
		/// <summary>
		/// Concat keeps duplicates, so a switch found in two types would appear twice; the empty
		/// seed only lets the three parts line up.
		/// </summary>
		public IEnumerable<FeatureSwitch> Switches => Enumerable.Empty<FeatureSwitch>()
		                                                        .Concat(ModellerSwitches)
		                                                        .Concat(ModellerCoreSwitches)
		                                                        .Concat(SolutionUpgradeSwitches);

		static IEnumerable<FeatureSwitch> SolutionUpgradeSwitches => FeatureSwitchHelper.StaticFeatureSwitches(typeof(SolutionUpgradeSwitch));

		static IEnumerable<FeatureSwitch> ModellerCoreSwitches => FeatureSwitchHelper.StaticFeatureSwitches(typeof(ModellerCoreSwitch));

		static IEnumerable<FeatureSwitch> ModellerSwitches => FeatureSwitchHelper.StaticFeatureSwitches(typeof(ModellerSwitch));
	}
}
