/*
 * Client event payloads for upgrade progress: a status update with percent and message, a failure
 * with a message, and a ready event carrying the upgrade report URL.
 */
using GarmeFen.Core.Initialization;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Models;

public class UpgradeStatusMessage : IClientEvent, IUpgradeStatusMessage
{
    public int PercentComplete { get; set; }
    public string? Message { get; set; }
}

public class UpgradeFailedMessage : IClientEvent, IUpgradeFailedMessage
{
    public string? Message { get; set; }
}

public class ApplicationReadyMessage(string upgradeReportUrl) : IClientEvent
{
    public string UpgradeReportUrl { get; set; } = upgradeReportUrl;
}
