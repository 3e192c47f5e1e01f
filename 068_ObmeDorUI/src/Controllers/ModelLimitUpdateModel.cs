using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// DTO used when editing the requested memory limit for a model.
/// </summary>
/// <param name="ModelResourceId">The unique identifier of the model resource.</param>
/// <param name="RequestedLimitMb">The requested memory limit in megabytes, if any.</param>
[UsedInTypeScript]
public record ModelLimitUpdateModel(
    Guid ModelResourceId,
    long? RequestedLimitMb);
