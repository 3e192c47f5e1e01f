/*
 * Supplies the modeller copilot: availability, system prompts, tools and a default model
 * configuration, all keyed to the resource open in the active view. Every public entry point goes
 * through ActiveModellerResource, which accepts only model or pipeline resources and resolves the
 * owning model from the resource's ancestors. IsAvailable returns false when no such resource
 * exists, while GetPrompts and GetTools throw ModellerResourceNotOpenException in that case.
 * Prompts receive the resource's identity, and tools are scoped to the model id alone.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Copilot;
using ObmeDor.UI.Controllers.Copilot.Prompts;
using ObmeDor.UI.Controllers.Copilot.Tools;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Copilot;
using ICopilotProvider = Pelvazo.Web.Core.Copilot.ICopilotProvider;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Controllers;

[SingleInstance(As = [typeof(ICopilotProvider)])]
public class ModellerCopilotProvider : ICopilotProvider
{
    private readonly IModellerCopilotTools _modellerCopilotTools;
    private readonly ModellerAgentPrompt _modellerAgentPrompt;
    private readonly ModellerToolRetryAgentPrompt _modellerToolRetryAgentPrompt;
    private readonly ICopilotAccessLevels _copilotAccess;
    private readonly ICopilotConfigurationHelpers _copilotConfigurationHelpers;

    public ModellerCopilotProvider(IModellerCopilotTools modellerCopilotTools, ModellerAgentPrompt modellerAgentPrompt, ModellerToolRetryAgentPrompt modellerToolRetryAgentPrompt,
        ICopilotAccessLevels copilotAccess, ICopilotConfigurationHelpers copilotConfigurationHelpers)
    {
        _modellerCopilotTools = modellerCopilotTools;
        _modellerAgentPrompt = modellerAgentPrompt;
        _modellerToolRetryAgentPrompt = modellerToolRetryAgentPrompt;
        _copilotAccess = copilotAccess;
        _copilotConfigurationHelpers = copilotConfigurationHelpers;
    }

    public CopilotMode Mode => CopilotMode.Specialized;

    /// <summary>
    /// Expression-bodied, so each read builds a fresh configuration through the helpers rather than
    /// returning a shared instance.
    /// </summary>
    public CopilotConfiguration Default => _copilotConfigurationHelpers.CreateConfiguration(CopilotModelProvider.OpenAi, new CopilotModelProviderConfiguration
    {
        Model = "gpt-5",
        ReasoningEffort = "low",
        MaxTokens = 10000
    });

    public AgentSystemPrompts GetPrompts(User user, IViewState activeViewState)
    {
        // Both prompts describe the same resource; only the main agent prompt also receives the
        // user id, the retry prompt does not.
        var modellerResource = ActiveModellerResource(activeViewState) ?? throw new ModellerResourceNotOpenException();

        return new AgentSystemPrompts(
            _modellerAgentPrompt.Prompt(user.UserId, modellerResource.ModelName, modellerResource.Id, modellerResource.ResourceType, modellerResource.Name),
            _modellerToolRetryAgentPrompt.Prompt(modellerResource.ModelName, modellerResource.Id, modellerResource.ResourceType, modellerResource.Name));
    }

    public IToolSource[] GetTools(IViewState activeViewState, IReadOnlyCollection<CopilotContextType> contextTypes)
    {
        var modellerResource = ActiveModellerResource(activeViewState) ?? throw new ModellerResourceNotOpenException();

        // Tools are scoped by model id, so a pipeline open inside a model gets the same tool set
        // as the model itself.
        return [_modellerCopilotTools.CreateScopedTools(modellerResource.ModelId)];
    }

    public bool IsAvailable(IReadOnlyCollection<CopilotContextType> contextTypes, IViewState activeViewState)
        => contextTypes.Contains(CopilotContextType.Modeller) && _copilotAccess.CanAccessData && ActiveModellerResource(activeViewState) is not null;

    /// <summary>
    /// Restricts auto mode to explaining how the model processes data, explicitly excluding viewing
    /// results and modifying the model.
    /// </summary>
    public string AutoModeDescription => """
                                         For any questions about user's data model design and its existing pipelines, steps, relationships, dimensions, data sources. 
                                         Only applicable when the user wants to understand how data is processed, not when they want to view data results and not when they want to modify their model.
                                         Examples: "Which pipelines are not configured for incremental?", "Explain this calculation"
                                         """;

    private static ActiveModellerResource? ActiveModellerResource(IViewState activeViewState)
    {
        var resource = (activeViewState as IResourceViewState)?.Resource;
        // The negated pattern is also true for a null resource, so a view without a resource and
        // any other resource type both yield null here.
        if (resource is not (ModelResource or PipelineResource))
        {
            return null;
        }
        var models = resource?.Properties?.FindResourcePropertiesInAncestors<ModelResource>().OrNull();
        // Domain id is optional: it is set only when the extended properties implement
        // IModellerResourceProperties, otherwise it stays null.
        var domainModel = resource?.Properties?.ExtendedProperties.Value as IModellerResourceProperties;
        var domainId = domainModel is not null ? new DomainObjectId(domainModel.DomainId) : null;
        // Arguments run resource type, domain id, resource display name, then the ancestor model's
        // id and default-culture name.
        return models.Safe(m => new ActiveModellerResource(
            resource!.Properties!.ResourceType, domainId, resource.Properties.Name.Value, m.Id, m.Name.DefaultCultureValue));
    }
}
