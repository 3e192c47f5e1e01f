/*
 * Assembles the diagnostics data model for one access point. Build asks the machine information
 * builder for machine facts and stores each under a localized label. It then adds process uptime,
 * formatted by the time formatter, and attaches the log record value. A new builder is created for
 * each dependency resolution, so nothing carries between calls apart from the injected services.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Time.Formatting.TimeFormatter;
using GalveDor.Core.Licensing;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace GarmeFen.Portal.Models.Diagnostics;

[InstancePerDependency(As = new[] { typeof(IDiagnosticsDataModelBuilder) })]
public class DiagnosticsDataModelBuilder
    : IDiagnosticsDataModelBuilder
{
    private readonly DiagnosticsPackageLogRecords
        _diagnosticsPackageLogRecords;

    private readonly IMachineInformationBuilder
        _machineInformationBuilder;

    private readonly ITimeFormatter
        _timeFormatter;

    public DiagnosticsDataModelBuilder(
        DiagnosticsPackageLogRecords diagnosticsPackageLogRecords,
        IMachineInformationBuilder machineInformationBuilder,
        ITimeFormatter timeFormatter)
    {
        _diagnosticsPackageLogRecords = diagnosticsPackageLogRecords;
        _machineInformationBuilder = machineInformationBuilder;
        _timeFormatter = timeFormatter;
    }

    // Each call rebuilds the environment data from scratch, so time-dependent entries such as
    // uptime reflect the moment of the call.
    public DiagnosticsDataModel Build(
        IAccessPoint accessPoint)
    {
        return
            new DiagnosticsDataModel
            {
                EnvironmentData =
                    EnvironmentData(
                        accessPoint),
                LogRecords =
                    _diagnosticsPackageLogRecords.Value
            };
    }

    // Keys are localized label texts, and the indexer overwrites rather than throws. If two labels
    // resolved to the same text, the later assignment would replace the earlier value.
    private IReadOnlyCollection<KeyValuePair<string, string>> EnvironmentData(
        IAccessPoint accessPoint)
    {
        var result =
            new Dictionary<string, string>();

        var machineInformation =
            _machineInformationBuilder.Build(accessPoint);

        result[DiagnosticText.ADDiagnostics_PelvazoVersion] =
            machineInformation.ProductVersion;

        result[DiagnosticText.ADDiagnostics_PelvazoProductKey] =
            machineInformation.ProductKey;

        result[DiagnosticText.ADDiagnostics_DotNetVersion] =
            machineInformation.DotNetVersion;

        result[DiagnosticText.ADDiagnostics_OSVersion] =
            machineInformation.OSVersion;

        // Booleans are stored through bool.ToString, which gives "True" or "False" whatever the
        // culture.
        result[DiagnosticText.ADDiagnostics_64BitOS] =
            machineInformation.Is64BitOS.ToString();

        result[DiagnosticText.ADDiagnostics_SqlServerVersion] =
            machineInformation.SqlServerVersion;

        result[DiagnosticText.ADDiagnostics_SqlServerName] =
            machineInformation.SqlServerName;

        result[DiagnosticText.ADDiagnostics_SqlServerDatabaseName] =
            machineInformation.SqlDatabaseName;

        result[DiagnosticText.ADDiagnostics_DatabaseId] =
            machineInformation.DatabaseId;

        result[DiagnosticText.ADDiagnostics_MachineName] =
            machineInformation.FullyQualifiedHostName;

        result[DiagnosticText.ADDiagnostics_DomainName] =
            machineInformation.FullyQualifiedDomainName;

        result[DiagnosticText.ADDiagnostics_AppPoolUser] =
            machineInformation.ProcessOwnerUserName;

        result[DiagnosticText.ADDiagnostics_64BitAppPool] =
            machineInformation.Is64BitAppPool.ToString();

        result[DiagnosticText.ADDiagnostics_ProcessorName] =
            machineInformation.ProcessorName;

        result[DiagnosticText.ADDiagnostics_ProcessorMhz] =
            machineInformation.ProcessorMhz;

        // When ProcessorCount has no value, the null-conditional stores null instead of throwing.
        // Otherwise the count is formatted with the current formatting culture.
        result[DiagnosticText.ADDiagnostics_CPUCount] =
            machineInformation.ProcessorCount?
                .ToString(CurrentCultures.Formatting);

        result[DiagnosticText.ADDiagnostics_ApplicationPoolMemoryMB] =
            machineInformation.ApplicationPoolMemoryGB;

        result[DiagnosticText.ADDiagnostics_AvailableSystemMemoryGB] =
            machineInformation.AvailableSystemMemoryGB;

        result[DiagnosticText.ADDiagnostics_TotalSystemMemoryGB] =
            machineInformation.TotalSystemMemoryGB;

        // Process.StartTime is local time, so it is converted to UTC before being subtracted from
        // UtcNow. For a process started 90 minutes ago the span is 1:30:00, which the formatter
        // turns into readable text.
        result[DiagnosticText.ADDiagnostics_ElapsedTimeSinceStart] =
            _timeFormatter.GetLongFormattedTime(
                DateTime.UtcNow -
                    Process.GetCurrentProcess()
                        .StartTime.ToUniversalTime());

        return result;
    }
}
