/*
 * Answers whether a switch key is enabled, and exposes all switches plus a map from key to enabled
 * flag.
 */
using System.Collections.Generic;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.FeatureSwitching;

public interface IAvailableFeatureSwitches
{
    bool IsEnabled(string key);
    IReadOnlyDictionary<string, bool> AvailableSwitchesMap { get; }
    IEnumerable<FeatureSwitch> Switches { get; }
}
