using Autofac.AttributeExtensions;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof(IAvailableFeatureSwitches)])]
public class AvailableFeatureSwitches : IAvailableFeatureSwitches
{
	private readonly IEnumerable<IFeatureSwitchProvider> _switchProviders;

	public AvailableFeatureSwitches(BIFeatureSwitchesProvider biFeatureSwitches, Modeller.UI.ModellerFeatureSwitchesProvider modellerFeatureSwitches)
		: this([biFeatureSwitches, modellerFeatureSwitches]) { }

	AvailableFeatureSwitches(IEnumerable<IFeatureSwitchProvider> switchProviders)
	{
		_switchProviders = switchProviders;
	}

	public IEnumerable<FeatureSwitch> Switches => _switchProviders.SelectMany(p => p.Switches).Distinct();
	public IReadOnlyDictionary<string, bool> AvailableSwitchesMap => Switches.ToDictionary(o => o.Key, o => o.Enabled);

	public bool IsEnabled(string key) => Switches.Any(featureSwitch => featureSwitch.Key.Equals(key, StringComparison.OrdinalIgnoreCase) && featureSwitch.Enabled);

	internal static AvailableFeatureSwitches Create(IEnumerable<IFeatureSwitchProvider> switchProviders) => new(switchProviders);
}
