/*
 * Each implementation supplies its own sequence of feature switches.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.FeatureSwitching;

[RegisterAllImplementations]
public interface IFeatureSwitchProvider
{
    IEnumerable<FeatureSwitch> Switches { get; }
}
