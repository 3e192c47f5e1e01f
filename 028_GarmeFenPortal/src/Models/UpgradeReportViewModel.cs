/*
 * Data for the upgrade report: application and collection details, release notes, and one entry
 * per resource holding a link, name, folder path and messages with help URLs.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Models;

public class UpgradeReportViewModel
{
    public string? CollectionName;
    public string? ApplicationName;
    public string? ProductVersionUpgradeInfo;
    public string? ReleaseNotesUrl;
    public string? ReleaseNotesVersionName;
    public IReadOnlyCollection<ResourceUpgradeViewModel>? Resources;
}

public class ResourceUpgradeViewModel
{
    public string? ResourceLinkHtml;
    public string? ResourceName;
    public string? FolderPath;
    public IReadOnlyCollection<UpgradeMessageViewModel>? Messages;
}

public class UpgradeMessageViewModel
{
    /// <summary>
    /// Both fields are required, so every object initializer must set them.
    /// </summary>
    public required string Message;
    public required string HelpUrl;
}
