using System;
using Moq;
using Pelvazo.FeatureSwitching;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// Tests run with the modeller's schema binding switched off. The switch is a process-wide override, so the classes
/// deriving from this one share one collection and never run side by side.
/// </summary>
public abstract class WithoutSchemaBinding : IDisposable
{
    protected WithoutSchemaBinding() =>
        FeatureSwitchOverrides.SetOverrideProvider(Mock.Of<IFeatureSwitchOverrideProvider>(p => p.GetOverride(ModellerCoreSwitch.SchemaBinding.Key) == false));

    public void Dispose() => FeatureSwitchOverrides.SetOverrideProvider(null);
}
