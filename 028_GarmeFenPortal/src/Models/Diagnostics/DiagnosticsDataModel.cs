/*
 * Diagnostics payload that pairs environment labels with their values and adds an integer taken
 * from the log records setting.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Diagnostics;

[UsedInTypeScript]
public class DiagnosticsDataModel
{
    public IReadOnlyCollection<KeyValuePair<string, string>>
        EnvironmentData
    { get; set; }

    public int
        LogRecords
    { get; set; }
}
