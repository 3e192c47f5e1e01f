using System;
using System.Text.Json.Serialization;

namespace GarmeFen.Portal.Copilot
{
    /// <summary>
    /// How a copilot tool call names a stored resource (a tool argument the model fills in); resolved by
    /// <see cref="ICopilotResourceResolver"/>.
    /// </summary>
    public class ResourceIdentifier
    {
        // The name the tool schema gives the model (camel case); captions read the argument with System.Text.Json's
        // case-sensitive defaults.
        [JsonPropertyName("resourceId")]
        public Guid? ResourceId { get; set; }

        public override string ToString() => ResourceId?.ToString() ?? string.Empty;
    }
}
