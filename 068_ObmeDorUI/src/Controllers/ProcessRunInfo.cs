using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// Information about a model that was processed. Contains information about the last process run
/// </summary>
public record ProcessRunInfo(
    Guid ModelResourceId,
    string? ModelName,
    WarehouseServerType? WarehouseServerType,
    string? DatabaseName,
    SolutionMetadata? SolutionMetadata,
    DateTime? LastProcessedTime,
    IReadOnlyList<string>? EnabledDataSources,
    IReadOnlyList<ProcessTaskInfo> Tasks,
    string? FolderPath,
    long? SizeMb,
    string? CompatibilityMode);
