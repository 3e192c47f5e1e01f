/*
 * Builds the prompt for a helper agent that proposes another call after a tool call fails. It
 * reuses the core concepts and the current UI context but, unlike the agent prompt, has no
 * per-user override.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Controllers.Copilot.Prompts;

#nullable enable
[SingleInstance(As = [typeof(ModellerToolRetryAgentPrompt)])]
public class ModellerToolRetryAgentPrompt
{
    private readonly ModellerCoreConcepts _modellerCoreConcepts;
    private readonly ModellerUIContext _modellerUiContext;

    public ModellerToolRetryAgentPrompt(
        ModellerCoreConcepts modellerCoreConcepts,
        ModellerUIContext modellerUiContext)
    {
        _modellerCoreConcepts = modellerCoreConcepts;
        _modellerUiContext = modellerUiContext;
    }

    public string Prompt(
        string modelName,
        DomainObjectId resourceId,
        string? subResourceType,
        string? subResourceName)
    {
        // Interpolated values are inserted as-is, so braces inside them are not reinterpreted. A
        // null sub-resource type passes through and produces the model-level UI sentence.
        return $"""
        You are a tool retry bot used by the Pelvazo Data Hub Assistant.

        {_modellerCoreConcepts.Prompt}

        {_modellerUiContext.Prompt(modelName, resourceId, subResourceType, subResourceName)}

        Your role is to use the conversation history, tool request, and the previous tool error result to figure out an alternative tool call more likely to succeed.
        - If there is no suitable tool call to make, you can respond with text.
        - If making a tool call, you MUST use the same tool name.
        """;
    }
}
