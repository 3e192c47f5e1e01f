/*
 * Merges the feature switches from the built-in BI provider and every registered plug-in provider
 * into one queryable set. Nothing is cached, so each query re-enumerates all providers and
 * reflects their current state.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof(IAvailableFeatureSwitches)])]
public class AvailableFeatureSwitches : IAvailableFeatureSwitches
{
	private readonly IEnumerable<IFeatureSwitchProvider> _switchProviders;

	// The modeller (068) is a plug-in above the portal: its providers come in through the registered IFeatureSwitchProviders.
	public AvailableFeatureSwitches(BIFeatureSwitchesProvider biFeatureSwitches, IEnumerable<IFeatureSwitchProvider> pluginFeatureSwitches)
		: this([biFeatureSwitches, ..pluginFeatureSwitches]) { }

	AvailableFeatureSwitches(IEnumerable<IFeatureSwitchProvider> switchProviders)
	{
		_switchProviders = switchProviders;
	}

	/// <summary>
	/// The BI provider's switches come first, then plug-in switches in registration order. Distinct
	/// drops only switches that compare equal as FeatureSwitch values.
	/// </summary>
	public IEnumerable<FeatureSwitch> Switches => _switchProviders.SelectMany(p => p.Switches).Distinct();
	public IReadOnlyDictionary<string, bool> AvailableSwitchesMap => Switches.ToDictionary(o => o.Key, o => o.Enabled);

	/// <summary>
	/// Key matching ignores case, and the result is true if any provider reports an enabled switch
	/// with that key.
	/// </summary>
	public bool IsEnabled(string key) => Switches.Any(featureSwitch => featureSwitch.Key.Equals(key, StringComparison.OrdinalIgnoreCase) && featureSwitch.Enabled);

	internal static AvailableFeatureSwitches Create(IEnumerable<IFeatureSwitchProvider> switchProviders) => new(switchProviders);
}
