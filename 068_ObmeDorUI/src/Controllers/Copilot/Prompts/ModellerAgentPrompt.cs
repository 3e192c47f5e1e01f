/*
 * Assembles the modelling copilot's system prompt from four fixed sections plus a UI context
 * section. Prompt uses the user's override when GetPromptOverride returns one and
 * OverridablePrompt otherwise. In both cases it then appends the UI context, so an override
 * replaces only the fixed sections. The class is registered as a single instance under both its
 * own type and ICustomizablePrompt.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Controllers.Copilot.Prompts;

[SingleInstance(As = [typeof(ModellerAgentPrompt), typeof(ICustomizablePrompt)])]
public class ModellerAgentPrompt : CustomizablePrompt
{
    private readonly ModellerCoreConcepts _modellerCoreConcepts;
    private readonly ModellerUIContext _modellerUiContext;
    private readonly ModellerCopilotRole _modellerCopilotRole;
    private readonly ModellerToolGuidelines _modellerToolGuidelines;
    private readonly CopilotResponseGuidelines _copilotResponseGuidelines;

    public ModellerAgentPrompt(
        PromptOverrideStore promptOverrideStore,
        ModellerCoreConcepts modellerCoreConcepts,
        ModellerUIContext modellerUiContext,
        ModellerCopilotRole modellerCopilotRole,
        ModellerToolGuidelines modellerToolGuidelines,
        CopilotResponseGuidelines copilotResponseGuidelines)
        : base(promptOverrideStore)
    {
        _modellerCoreConcepts = modellerCoreConcepts;
        _modellerUiContext = modellerUiContext;
        _modellerCopilotRole = modellerCopilotRole;
        _modellerToolGuidelines = modellerToolGuidelines;
        _copilotResponseGuidelines = copilotResponseGuidelines;
    }

    public override string PromptKey => "Modeling Agent";

    public string Prompt(
        string userId,
        string modelName,
        DomainObjectId resourceId,
        string subResourceType,
        string subResourceName)
    {
        // A null result means the user has no override set. Sections are joined by a blank line,
        // written as CRLF twice.
        return (GetPromptOverride(userId) ?? OverridablePrompt())
               + "\r\n\r\n"
               + _modellerUiContext.Prompt(modelName, resourceId, subResourceType, subResourceName);
    }

    /// <summary>
    /// The order is role, core concepts, response guidelines, then tool guidelines; this combined
    /// text is what a user override replaces.
    /// </summary>
    public override string OverridablePrompt() =>
        _modellerCopilotRole.Prompt  + "\r\n\r\n"
        + _modellerCoreConcepts.Prompt + "\r\n\r\n"
        + _copilotResponseGuidelines.Prompt + "\r\n\r\n"
        + _modellerToolGuidelines.Prompt;
}
