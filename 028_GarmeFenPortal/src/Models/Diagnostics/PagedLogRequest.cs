/*
 * Log query parameters: a cut-off time, a minimum severity, a text filter, and a Start offset with
 * a Count for paging.
 */
using Pelvazo.Attributes;
using System;

namespace GarmeFen.Portal.Models.Diagnostics;

[UsedInTypeScript]
public class PagedLogRequest
{
    public DateTime LatestTime { get; set; }
    public LogEventLevel MinimumLevel { get; set; }
    public string Filter { get; set; }
    public int Start { get; set; }
    public int Count { get; set; }
}
