/*
 * Declares the logging and diagnostics settings, each stored in ISystemSettingsStore and marked as
 * a single instance. All but DiagnosticsPackageLogRecords implement IVisibleSystemSetting under
 * the application-metrics category, with captions and descriptions from CoreSettingsText.
 * DiagnosticsPackageLogRecords exposes only a key, a default and a minimum. The four age settings
 * give a default in days and a minimum of 0 without overriding Maximum. LogVerbosity stores a
 * Serilog LogEventLevel, and ReportProductUsage also exposes its key and default as statics.
 */
using Autofac.AttributeExtensions;
using Serilog.Events;

namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class LogVerbosity : EnumSetting<ISystemSettingsStore, LogEventLevel>, IVisibleSystemSetting
{
    public LogVerbosity(ISystemSettingsStore store) : base(store) { }
    public override string Key => "LogVerbosity";
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pLogVerbosity;
    public string Description => CoreSettingsText.pLogVerbosity_Desc;
    /// <summary>
    /// Information is the default, so under Serilog's level order the Verbose and Debug levels sit
    /// below it.
    /// </summary>
    protected override LogEventLevel DefaultValue => LogEventLevel.Information;
}
[SingleInstance]
public class LogUserActions : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LogUserActions(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LogUserActions";
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pLogUserActions;
    public string Description => CoreSettingsText.pLogUserActions_Desc;

    protected override bool DefaultValue => true;
}
[SingleInstance]
public class ReportProductUsage : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ReportProductUsage(ISystemSettingsStore store) : base(store) { }

    /// <summary>
    /// The key and the default are static so other code can read them without resolving an
    /// instance. Key and DefaultValue return these same statics, so both paths always agree.
    /// </summary>
    public static readonly string ReportProductUsageKey = "ReportProductUsage";
    public override string Key => ReportProductUsageKey;
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pReportProductUsage;
    public string Description => CoreSettingsText.pReportProductUsage_Desc;

    public static bool Default => true;
    protected override bool DefaultValue => Default;
}
[SingleInstance]
public class ApplicationLogAgeDays : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ApplicationLogAgeDays(ISystemSettingsStore store) : base(store) { }

    public override string Key => "ApplicationLogAgeDays";  
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pApplicationLogAgeDays;
    public string Description => CoreSettingsText.pApplicationLogAgeDays_Desc;

    /// <summary>
    /// Minimum is 0 and Maximum is not overridden, so the upper bound is whatever IntegerSetting
    /// declares.
    /// </summary>
    protected override int DefaultValue => 10;
    public override int Minimum => 0;
}
[SingleInstance]
public class TechnicalProcessLogAgeDays : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public TechnicalProcessLogAgeDays(ISystemSettingsStore store) : base(store) { }

    /// <summary>
    /// The stored key is SupportLogAgeDays and the resources use the diagnostic-log names, so
    /// neither matches the class name. It is this key string that identifies the stored value, so
    /// renaming the class leaves it untouched.
    /// </summary>
    public override string Key => "SupportLogAgeDays";
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pDiagnosticLogAgeDays;
    public string Description => CoreSettingsText.pDiagnosticLogAgeDays_Desc;

    protected override int DefaultValue => 30;
    public override int Minimum => 0;
}
[SingleInstance]
public class MaxTasksByModelRetainedByTechnicalProcessLog : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public MaxTasksByModelRetainedByTechnicalProcessLog(ISystemSettingsStore store) : base(store) { }
    /// <summary>
    /// As with TechnicalProcessLogAgeDays, the key uses the SupportLog wording instead of the class
    /// name, and that string identifies the stored value.
    /// </summary>
    public override string Key => "MaxTasksByModelRetainedBySupportLog";
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pMaxTasksByModelRetainedByDiagnosticLog;
    public string Description => CoreSettingsText.pMaxTasksByModelRetainedByDiagnosticLog_Desc;

    /// <summary>
    /// Minimum is 1 here, unlike the age settings around it whose minimum is 0.
    /// </summary>
    protected override int DefaultValue => 10;
    public override int Minimum => 1;
}
[SingleInstance]
public class TaskLogAgeDays : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public TaskLogAgeDays(ISystemSettingsStore store) : base(store) { }

    public override string Key => "TaskLogAgeDays";
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pTaskLogAgeDays;
    public string Description => CoreSettingsText.pTaskLogAgeDays_Desc;

    protected override int DefaultValue => 30;
    public override int Minimum => 0;
}
/// <summary>
/// This setting is not visible: it has no category or caption, only a default of 20000 records and
/// a minimum of 1.
/// </summary>
[SingleInstance] public class DiagnosticsPackageLogRecords : IntegerSetting<ISystemSettingsStore>
{
    public DiagnosticsPackageLogRecords(ISystemSettingsStore store) : base(store) { }

    public override string Key => "DiagnosticsPackageLogRecords";

    protected override int DefaultValue => 20000;
    public override int Minimum => 1;
}
[SingleInstance]
public class ActivityLogAgeDays : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ActivityLogAgeDays(ISystemSettingsStore store) : base(store) { }

    public override string Key => "ActivityLogAgeDays";
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pActivityLogAgeDays;
    public string Description => CoreSettingsText.pActivityLogAgeDays_Desc;

    protected override int DefaultValue => 30;
    public override int Minimum => 0;
}
