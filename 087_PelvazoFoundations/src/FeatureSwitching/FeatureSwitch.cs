using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.FeatureSwitching
{
    /// <summary>
    /// A switch that turns a feature on or off. Its key is its name in lower case. It is enabled when the
    /// override provider (<see cref="FeatureSwitchOverrides"/>) says so; without an override, only a
    /// <see cref="FeatureSwitchStage.Permanent"/> switch is enabled.
    /// </summary>
    public sealed class FeatureSwitch : IEquatable<FeatureSwitch>
    {
        /// <summary>Shows diagnostics and uses unminified scripts; a debug build turns it on.</summary>
        public static readonly FeatureSwitch DebugMode = new FeatureSwitch(
            "DebugMode", FeatureSwitchGroup.Development, "Show debugging aids and serve unminified scripts.", FeatureSwitchStage.Private);

        public FeatureSwitch(
            string name,
            FeatureSwitchGroup group,
            string description = null,
            FeatureSwitchStage stage = FeatureSwitchStage.Experimental,
            string featureFlag = "",
            IEnumerable<string> associatedSwitches = null,
            IEnumerable<string> dependsOn = null)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A feature switch needs a name.", nameof(name));
            Name = name;
            Key = name.ToLowerInvariant();
            Group = group;
            Description = description;
            Stage = stage;
            FeatureFlag = featureFlag ?? string.Empty;
            AssociatedSwitches = (associatedSwitches ?? Enumerable.Empty<string>()).ToList();
            DependsOn = (dependsOn ?? Enumerable.Empty<string>()).ToList();
        }

        public string Name { get; }

        public string Key { get; }

        public FeatureSwitchGroup Group { get; }

        public string Description { get; }

        public FeatureSwitchStage Stage { get; }

        public string FeatureFlag { get; }

        /// <summary>Names of switches and features that go with this one.</summary>
        public IReadOnlyList<string> AssociatedSwitches { get; }

        /// <summary>Names of the features this one needs.</summary>
        public IReadOnlyList<string> DependsOn { get; }

        public bool Enabled => FeatureSwitchOverrides.GetOverride(Key) ?? Stage == FeatureSwitchStage.Permanent;

        public bool Disabled => !Enabled;

        public bool Equals(FeatureSwitch other) => other != null && Key == other.Key;

        public override bool Equals(object obj) => Equals(obj as FeatureSwitch);

        public override int GetHashCode() => Key.GetHashCode();

        public override string ToString() => Name;
    }
}
