using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// A resource's copilot options as the client reads them: its copilot description (written from
    /// CellSetResourceController.CopilotOptions).
    /// </summary>
    [UsedInTypeScript]
    public record ResourceCopilotOptions(string Description);

    /// <summary>
    /// The client's new copilot description for a resource (written from CellSetResourceController.UpdateAiDescription).
    /// </summary>
    [UsedInTypeScript]
    public record CopilotDescriptionUpdateRequest(string Description);
}
