/*
 * Declares the performance settings, each a single-instance class over ISystemSettingsStore. Seven
 * reporting-related settings override RequiredLicenseFeatures with an iterator yielding the single
 * name Feature.Reporting, while the others leave that list to the base class. Visible settings sit
 * in the performance category. WebFarmEnabled, its uncached subclass and the two ActionArtifact
 * settings expose only a key. UncachedWebFarmEnabled reuses the WebFarm key and differs only by
 * the GetUncached attribute. The PersistenceCleanup period, hour, day-of-week and artifact
 * settings share one key prefix, as do the benchmark interval and benchmark artifact.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class NamedSetCellLimit : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public NamedSetCellLimit(ISystemSettingsStore store) : base(store) { }

    public override string Key => "NamedSetCellLimit";
    /// <summary>
    /// The iterator getter builds a new one-element sequence containing Feature.Reporting each time
    /// it is enumerated. The same pattern repeats in the other reporting settings below.
    /// </summary>
    public override IEnumerable<string> RequiredLicenseFeatures
    {
        get { yield return "Feature.Reporting"; }
    }
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pNamedSetCellLimit;
    public string Description => CoreSettingsText.pNamedSetCellLimit_Desc;

    /// <summary>
    /// The default is 50 with a minimum of 1, and no Maximum override, so the upper bound comes
    /// from IntegerSetting.
    /// </summary>
    protected override int DefaultValue => 50;
    public override int Minimum => 1;
}

[SingleInstance]
public class SlicerComboBoxLimit : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public SlicerComboBoxLimit(ISystemSettingsStore store) : base(store) { }

    public override string Key => "SlicerComboBoxLimit";
    public override IEnumerable<string> RequiredLicenseFeatures
    {
        get { yield return "Feature.Reporting"; }
    }
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pSlicerComboBoxLimit;
    public string Description => CoreSettingsText.pSlicerComboBoxLimit_Desc;

    /// <summary>
    /// The default is 500 with a minimum of 1, which leaves 0 outside the declared range.
    /// </summary>
    protected override int DefaultValue => 500;
    public override int Minimum => 1;
}

[SingleInstance]
public class MaxConnectionPoolSize : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public MaxConnectionPoolSize(ISystemSettingsStore store) : base(store) { }

    public override string Key => "MaxConnectionPoolSize";
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pMaxConnectionPoolSize;
    public string Description => CoreSettingsText.pMaxConnectionPoolSize_Desc;

    /// <summary>
    /// The default is 20 with a declared lower bound of 1, so a pool size of 0 is outside the
    /// range.
    /// </summary>
    protected override int DefaultValue => 20;
    public override int Minimum => 1;
}
[SingleInstance]
public class WebFarmEnabled : BooleanSetting<ISystemSettingsStore>
{
    public WebFarmEnabled(ISystemSettingsStore store) : base(store) { }

    public override string Key => "WebFarm";
}

[SingleInstance]
public class SearchTokenGroups : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public SearchTokenGroups(ISystemSettingsStore store) : base(store) { }

    public override string Key => "SearchTokenGroups";

    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pSearchTokenGroups;
    public string Description => CoreSettingsText.pSearchTokenGroups_Desc;

    /// <summary>
    /// This setting is off by default.
    /// </summary>
    protected override bool DefaultValue => false;
}
/// <summary>
/// The subclass changes nothing but the GetUncached attribute. Its key, default and store all come
/// from WebFarmEnabled, so both classes address the same WebFarm entry, yet each is registered as
/// its own single instance.
/// </summary>
[GetUncached]
[SingleInstance]
public class UncachedWebFarmEnabled : WebFarmEnabled
{
    public UncachedWebFarmEnabled(ISystemSettingsStore store) : base(store) { }
}
[SingleInstance]
public class ScorecardKpiThreads : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ScorecardKpiThreads(ISystemSettingsStore store) : base(store) { }

    public override string Key => "ScorecardKpiThreads";
    public override IEnumerable<string> RequiredLicenseFeatures
    {
        get { yield return "Feature.Reporting"; }
    }
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pScorecardKpiThreads;
    public string Description => CoreSettingsText.pScorecardKpiThreads_Desc;
    /// <summary>
    /// There is no DefaultValue override, so the default comes from IntegerSetting. Minimum is 0
    /// and the setting is hidden in the cloud.
    /// </summary>
    public override int Minimum => 0;
    public override bool HideInCloud => true;
}
[SingleInstance]
public class CubeUpdateCheckInterval : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public CubeUpdateCheckInterval(ISystemSettingsStore store) : base(store) { }

    public override string Key => "CubeUpdateCheckInterval";
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pCubeUpdateCheckInterval;
    public string Description => CoreSettingsText.pCubeUpdateCheckInterval_Desc;

    /// <summary>
    /// The default is 5 and the minimum is 0; this class does not state the unit.
    /// </summary>
    protected override int DefaultValue => 5;
    public override int Minimum => 0;
}
[SingleInstance]
public class MaxPhantomRuns : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public MaxPhantomRuns(ISystemSettingsStore store) : base(store) { }

    public override string Key => "MaxPhantomRuns";
    public override IEnumerable<string> RequiredLicenseFeatures
    {
        get { yield return "Feature.Reporting"; }
    }
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pMaxPhantomRuns;
    public string Description => CoreSettingsText.pMaxPhantomRuns_Desc;

    /// <summary>
    /// The default is 50 runs with a minimum of 0 and no Maximum override.
    /// </summary>
    protected override int DefaultValue => 50;
    public override int Minimum => 0;
}
[SingleInstance]
public class PhantomProcessPriority : EnumSetting<ISystemSettingsStore, ProcessPrioritySetting>, IVisibleSystemSetting
{
    public PhantomProcessPriority(ISystemSettingsStore store) : base(store) { }

    public override string Key => "PhantomProcessPriority";
    public override IEnumerable<string> RequiredLicenseFeatures
    {
        get { yield return "Feature.Reporting"; }
    }
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pPhantomProcessPriority;
    public string Description => CoreSettingsText.pPhantomProcessPriority_Desc;

    /// <summary>
    /// The setting stores a ProcessPrioritySetting and defaults to BelowNormal.
    /// </summary>
    protected override ProcessPrioritySetting DefaultValue => ProcessPrioritySetting.BelowNormal;
}
[SingleInstance]
public class PaginationTimeoutMilliseconds : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public PaginationTimeoutMilliseconds(ISystemSettingsStore store) : base(store) { }

    public override string Key => "PaginationTimeoutMilliseconds";
    public override IEnumerable<string> RequiredLicenseFeatures
    {
        get { yield return "Feature.Reporting"; }
    }
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pPaginationTimeoutMilliseconds;
    public string Description => CoreSettingsText.pPaginationTimeoutMilliseconds_Desc;

    /// <summary>
    /// The default is 5000, in the milliseconds the key names, with a minimum of 1, so a zero
    /// timeout is outside the declared range.
    /// </summary>
    protected override int DefaultValue => 5000;
    public override int Minimum => 1;
}
[SingleInstance]
public class PrintingServicePoolSize : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public PrintingServicePoolSize(ISystemSettingsStore store) : base(store) { }

    public override string Key => "PrintingServicePoolSize";
    public override IEnumerable<string> RequiredLicenseFeatures
    {
        get { yield return "Feature.Reporting"; }
    }
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pPrintingServicePoolSize;
    public string Description => CoreSettingsText.pPrintingServicePoolSize_Desc;

    /// <summary>
    /// The default pool size is 10 with a minimum of 1.
    /// </summary>
    protected override int DefaultValue => 10;
    public override int Minimum => 1;
}
[SingleInstance]
public class PersistenceCleanupPeriod : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public PersistenceCleanupPeriod(ISystemSettingsStore store) : base(store) { }

    public override string Key => "PersistenceCleanupPeriod";
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pPersistenceCleanupPeriod;
    public string Description => CoreSettingsText.pPersistenceCleanupPeriod_Desc;

    /// <summary>
    /// The default is 2 with a minimum of 0. It sits beside the hour and day-of-week settings that
    /// share its PersistenceCleanup prefix.
    /// </summary>
    protected override int DefaultValue => 2;
    public override int Minimum => 0;
}
[SingleInstance]
public class PersistenceCleanupHour : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public PersistenceCleanupHour(ISystemSettingsStore store) : base(store) { }
    public override string Key => "PersistenceCleanupHour";
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pPersistenceCleanupHour;
    public string Description => CoreSettingsText.pPersistenceCleanupHour_Desc;

    protected override int DefaultValue => 2;
    public override int Minimum => 0;
    /// <summary>
    /// The range of 0 to 23 covers each hour of a 24-hour day, and the default is hour 2.
    /// </summary>
    public override int Maximum => 23;
}
[SingleInstance]
public class PersistenceCleanupDayOfWeek : EnumSetting<ISystemSettingsStore, DayOfWeek>, IVisibleSystemSetting
{
    public PersistenceCleanupDayOfWeek(ISystemSettingsStore store) : base(store) { }

    public override string Key => "PersistenceCleanupDayOfWeek";
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pPersistenceCleanupDayOfWeek;
    public string Description => CoreSettingsText.pPersistenceCleanupDayOfWeek_Desc;

    /// <summary>
    /// This is an enum setting over System.DayOfWeek that defaults to Sunday.
    /// </summary>
    protected override DayOfWeek DefaultValue => DayOfWeek.Sunday;
}
[SingleInstance]
public class BenchmarkInterval : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public BenchmarkInterval(ISystemSettingsStore store) : base(store) { }

    public override string Key => "BenchmarkInterval";
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pBenchmarkInterval;
    public string Description => CoreSettingsText.pBenchmarkInterval_Desc;

    /// <summary>
    /// The default of 0 equals the minimum. Like ScorecardKpiThreads, this setting is hidden in the
    /// cloud, and it is also flagged as a debug setting.
    /// </summary>
    protected override int DefaultValue => 0;
    public override int Minimum => 0;

    public override bool IsDebugSetting => true;
    public override bool HideInCloud => true;
}
[SingleInstance]
public class PersistenceCleanupArtifact : XmlSetting<ISystemSettingsStore, ActionArtifact>
{
    public PersistenceCleanupArtifact(ISystemSettingsStore store) : base(store) { }
    public override string Key => "PersistenceCleanupArtifact";
}
[SingleInstance]
public class BenchmarkArtifact : XmlSetting<ISystemSettingsStore, ActionArtifact>
{
    /// <summary>
    /// It has the same shape as PersistenceCleanupArtifact but is stored under its own
    /// BenchmarkArtifact key.
    /// </summary>
    public BenchmarkArtifact(ISystemSettingsStore store) : base(store) { }
    public override string Key => "BenchmarkArtifact";
}
