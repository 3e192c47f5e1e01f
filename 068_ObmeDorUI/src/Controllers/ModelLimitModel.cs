using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// View model displaying the memory limit information for a model.
/// </summary>
/// <param name="ModelResourceId">The unique identifier of the model resource.</param>
/// <param name="Name">The name of the model.</param>
/// <param name="FolderPath">The folder path where the model resides.</param>
/// <param name="ConsumedMb">The amount of memory currently consumed by the model in megabytes.</param>
/// <param name="ReclaimableMb">The amount of memory that could be reclaimed from the model in megabytes.</param>
/// <param name="CurrentLimitMb">The current configured memory limit for the model in megabytes.</param>
/// <param name="RequestedLimitMb">The requested memory limit for the model in megabytes, if any.</param>
/// <param name="CanRequestLimitChange">Whether a change to the limit can be requested.</param>
/// <param name="ProcessingTimeMilliseconds">The processing time in milliseconds.</param>
[UsedInTypeScript]
public record ModelLimitModel(
    Guid ModelResourceId,
    string Name,
    string FolderPath,
    long? ConsumedMb,
    long? ReclaimableMb,
    long? CurrentLimitMb,
    long? RequestedLimitMb,
    bool CanRequestLimitChange,
    long ProcessingTimeMilliseconds);
