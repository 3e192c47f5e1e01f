/*
 * These plain data types nest into one payload. The root object carries the version, the
 * application settings and an Application Insights block, and that block wraps its own options
 * object. Every property is declared required, so code that builds these objects with an
 * initializer must set each one or it will not compile.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public class PelvazoVariablesViewModel
    {
        public required string AppPath { get; set; }
        public required string ApplicationName { get; set;}
        /// <summary>
        /// A nested object rather than flat fields, so the three version parts travel together.
        /// </summary>
        public required AppVersionInfo Version { get; set;}
        public required ApplicationSettingsViewModel ApplicationSettings { get; set; }
        public required ApplicationInsightsViewModel ApplicationInsights { get; set; }
        public required bool SupportEnabled { get; set; }
        public required string AntiForgeryField { get; set; }
    }

    /// <summary>
    /// The version is held as three separate integers.
    /// </summary>
    [UsedInTypeScript]
    public class AppVersionInfo
    {
        public required int Major{ get; set; }
        public required int Minor { get; set; }
        public required int Build { get; set; }
    }

    [UsedInTypeScript]
    public class ApplicationSettingsViewModel 
    {
        public required long FileUploadMaximumMegabytes { get; set; }
        public required string HelpUrlRedirectionServiceBase { get; set; }
        public required string SmtpServerIP { get; set; }
        public required bool IsInCloud { get; set; }
        public required string ExternalUrl { get; set; }
        public required bool NewLicenseFormat { get; set; }
        public required bool CopilotDataAccess { get; set; }
    }

    /// <summary>
    /// Unlike the other types here, these property names are lower-case; keep their spelling as
    /// written when editing.
    /// </summary>
    [UsedInTypeScript]
    public class ApplicationInsightsOptionsViewModel 
    {
        public required string applicationName { get; set; }
        public required bool autoPageViewTracking { get; set; }
        public required bool autoLogTracking { get; set; }
        public required int sessionInactivityTimeout { get; set; }
    }

    /// <summary>
    /// Pairs the instrumentation key with its options object; the root model holds this pair as one
    /// property.
    /// </summary>
    [UsedInTypeScript]
    public class ApplicationInsightsViewModel
    {
        public required string InstrumentationKey { get; set; }
        public required ApplicationInsightsOptionsViewModel Options { get; set; }
    }
}
