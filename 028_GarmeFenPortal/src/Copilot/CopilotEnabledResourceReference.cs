/*
 * Adds a description and a link to a resource reference, both starting as empty strings.
 */
using GarmeFen.Core.Resources.SerializationModels;
using Pelvazo.Collections;
namespace GarmeFen.Portal.Copilot;

internal record CopilotEnabledResourceReference : ResourceReference
{
    public string Description { get; init; } = string.Empty;
    public string Link { get; init; } = string.Empty;
}
