/*
 * Client view models for web farm status and settings: which nodes exist, which run background
 * tasks, which is master, and each server's status with its last update time and connections.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers.WebFarm;

namespace GarmeFen.Portal.Models.WebFarm;
[UsedInTypeScript]
public class WebFarmInfo
{
    public bool Enabled { get; set; }
    public IEnumerable<string> BackgroundTaskNodes { get; set; }
    public string MasterNode { get; set; }
    public string LocalNode { get; set; }
    public IEnumerable<ServerStatusViewModel> ServerStatuses { get; set; }
}
[UsedInTypeScript]
public class WebFarmSettings
{
    public bool Enabled { get; set; }
    public IEnumerable<string> Nodes { get; set; }
    public IEnumerable<string> BackgroundTaskNodes { get; set; }
    public string MasterNode { get; set; }
}
[UsedInTypeScript]
public class ServerStatusViewModel
{
    public string MachineName { get; set; }
    /// <summary>
    /// DateTimeOffset keeps the offset along with the time the status was last updated.
    /// </summary>
    public DateTimeOffset LastUpdated { get; set; }
    public bool IsOffline { get; set; }
    public IReadOnlyCollection<ConnectionStatus> Connections { get; set; }
}
