using System;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Controllers.Copilot;

/// <summary>
/// Represents a modeller resource identified by the client as being in scope for the current action.
/// </summary>
/// <param name="ResourceType">The resource type.</param>
/// <param name="Id">The domain object ID of the resource.</param>
/// <param name="Name">The display name of the resource.</param>
/// <param name="ModelId">The ID of the model that owns this resource.</param>
/// <param name="ModelName">The name of the model that owns this resource.</param>
public record ActiveModellerResource(string ResourceType, DomainObjectId Id, string Name, Guid ModelId, string ModelName);
