#nullable enable
namespace GarmeFen.Portal.Helpers;

using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

/// <summary>
/// Event triggered when a resource is modified by the AI Copilot.
/// This event allows the portal client to refresh resources
/// that were changed by the AI.
/// </summary>
[UsedInTypeScript]
public record ResourceChangedByAIEvent(Guid Id): IClientEvent;
