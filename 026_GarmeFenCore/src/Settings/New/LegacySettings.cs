/*
 * Seven boolean system settings, each toggling one legacy feature area, all grouped under the
 * legacy-features heading and gated on the same license feature string. They differ only in key
 * and display text. None overrides DefaultValue, so their defaults come from BooleanSetting.
 */
namespace GarmeFen.Core.Settings.New;

/// <summary>
/// Toggle for the legacy KPI feature. Its key equals its class name, as with every setting in this
/// file.
/// </summary>
[SingleInstance]
public class LegacyKpis : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LegacyKpis(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LegacyKpis";
    /// <summary>
    /// A new array is built on each read. Keeping this string identical across the seven classes
    /// puts all of them behind one license feature.
    /// </summary>
    public override IEnumerable<string> RequiredLicenseFeatures => new[] { "Feature.Legacy" };
    public string Category => CoreSettingsText.Heading_LegacyFeatures;
    public string Caption => CoreSettingsText.Label_LegacyKpis;
    public string Description => CoreSettingsText.Description_LegacyKpis;
}

/// <summary>
/// Toggle for legacy scorecards, licensed and grouped exactly like LegacyKpis.
/// </summary>
[SingleInstance]
public class LegacyScorecards : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LegacyScorecards(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LegacyScorecards";
    public override IEnumerable<string> RequiredLicenseFeatures => new[] { "Feature.Legacy" };
    public string Category => CoreSettingsText.Heading_LegacyFeatures;
    public string Caption => CoreSettingsText.Label_LegacyScorecards;
    public string Description => CoreSettingsText.Description_LegacyScorecards;
}

/// <summary>
/// Toggle for legacy slicers. It uses the same license feature and heading as the others and
/// differs only in key and text resources.
/// </summary>
[SingleInstance]
public class LegacySlicers : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LegacySlicers(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LegacySlicers";
    public override IEnumerable<string> RequiredLicenseFeatures => new[] { "Feature.Legacy" };
    public string Category => CoreSettingsText.Heading_LegacyFeatures;
    public string Caption => CoreSettingsText.Label_LegacySlicers;
    public string Description => CoreSettingsText.Description_LegacySlicers;
}

/// <summary>
/// Toggle for legacy cube configurations. Its caption and description come from the Label_ and
/// Description_ resources that match the class name.
/// </summary>
[SingleInstance]
public class LegacyCubeConfigurations : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LegacyCubeConfigurations(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LegacyCubeConfigurations";
    public override IEnumerable<string> RequiredLicenseFeatures => new[] { "Feature.Legacy" };
    public string Category => CoreSettingsText.Heading_LegacyFeatures;
    public string Caption => CoreSettingsText.Label_LegacyCubeConfigurations;
    public string Description => CoreSettingsText.Description_LegacyCubeConfigurations;
}

/// <summary>
/// Toggle for legacy reporting-services reports, gated the same way as the rest of this file.
/// </summary>
[SingleInstance]
public class LegacyReportingServicesReports : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LegacyReportingServicesReports(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LegacyReportingServicesReports";
    public override IEnumerable<string> RequiredLicenseFeatures => new[] { "Feature.Legacy" };
    public string Category => CoreSettingsText.Heading_LegacyFeatures;
    public string Caption => CoreSettingsText.Label_LegacyReportingServicesReports;
    public string Description => CoreSettingsText.Description_LegacyReportingServicesReports;
}

/// <summary>
/// Toggle for the legacy deploy-to-cube feature. Its stored key must stay as written for existing
/// values to remain readable.
/// </summary>
[SingleInstance]
public class LegacyDeployToCube : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LegacyDeployToCube(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LegacyDeployToCube";
    public override IEnumerable<string> RequiredLicenseFeatures => new[] { "Feature.Legacy" };
    public string Category => CoreSettingsText.Heading_LegacyFeatures;
    public string Caption => CoreSettingsText.Label_LegacyDeployToCube;
    public string Description => CoreSettingsText.Description_LegacyDeployToCube;
}

/// <summary>
/// Toggle for legacy branding, gated like the others. It is a separate setting from the
/// BrandingParameters JSON value.
/// </summary>
[SingleInstance]
public class LegacyBranding : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LegacyBranding(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LegacyBranding";
    public override IEnumerable<string> RequiredLicenseFeatures => new[] { "Feature.Legacy" };
    public string Category => CoreSettingsText.Heading_LegacyFeatures;
    public string Caption => CoreSettingsText.Label_LegacyBranding;
    public string Description => CoreSettingsText.Description_LegacyBranding;
}
