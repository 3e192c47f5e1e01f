/*
 * Describes which model or resource the user has open, for inclusion in both copilot prompts.
 */
#nullable enable
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Copilot.Prompts;

[SingleInstance(As = [typeof(ModellerUIContext)])]
public class ModellerUIContext
{
    /// <summary>
    /// Only subResourceType decides the wording. For example, type "Pipeline" with name "Sales"
    /// gives the tab sentence including the ID, while a null type mentions only the model and
    /// ignores the name and ID.
    /// </summary>
    public string Prompt(
        string modelName,
        DomainObjectId resourceId,
        string? subResourceType,
        string? subResourceName) =>
        $"""
        # UI Context
        {(subResourceType == null
             ? $"The user currently has the model {modelName} open in the UI."
             : $"The user currently has a {subResourceType} tab open in their UI with the name {subResourceName} and ID {resourceId}. This is a resource within the model {modelName}.")}
        Several of the tools available to you have been scoped to this model. If the user requires the same tools but for a different model, ask them to first open a resource within that model.
        """;
}
