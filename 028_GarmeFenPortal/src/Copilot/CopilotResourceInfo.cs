namespace GarmeFen.Portal.Copilot;

/// <summary>
/// One Copilot-enabled resource as the reporting tool lists it to the language model: name, id,
/// resource type, description (the Copilot description, else the general one) and portal URL.
/// </summary>
public record CopilotResourceInfo(string Name, Guid Id, string Type, string Description, string Url);
