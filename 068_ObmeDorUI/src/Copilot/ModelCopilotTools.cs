/*
 * Provides Copilot tools that list models, read and patch an open model's configuration, list a
 * model's pipelines, data sources and roles, and validate or process the model behind the caller's
 * view. The Tools property builds tool descriptors on every read. Each descriptor wraps a private
 * method delegate and carries a caption, an inclusion predicate and, for changing tools, an
 * approval message. The tool methods find their model in one of two ways: from a ModelIdentifier
 * through the resource helper, or from a view state key looked up in the CopilotContext, where an
 * open pipeline, data source or role is mapped to its owning model. Validation begins a child
 * lifetime scope with a rule set chosen by resource type. Processing checks access and running
 * tasks, saves unsaved changes, enqueues a work item and polls until the task completes or ten
 * minutes pass.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Security;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Copilot.PipelineSummary;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.Validation;
using ObmeDor.UICore;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.ClientMessaging;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Web.Core.Resources;
using IContainer = Pelvazo.DependencyInjection.IContainer;
using JsonPatching = GarmeFen.Core.Copilot.JsonPatching;

namespace ObmeDor.UI.Copilot;

/// <summary>
/// Copilot tools operating on <see cref="ModelResource"/> models, plus the tools shared with other resource types.
/// </summary>
[SingleInstance(As = [typeof(ICopilotToolSource)])]
public partial class ModelCopilotTools: ICopilotToolSource
{
    private readonly IOrganizationSource _organizationSource;
    private readonly ISecureResourceService _resourceService;
    private readonly PipelineSummary.ModelSerializer _modelSerializer;
    private readonly CopilotModelPatcher _copilotModelPatcher;
    private readonly ISessionMessageSender _sessionMessageSender;
    /// <summary>
    /// Its CanDesign flag gates both tool listing and the changing tool methods.
    /// </summary>
    private readonly ICopilotAccessLevels _copilotAccess;
    private readonly IResourceRepository _resourceRepository;
    private readonly IModelProcessEnqueuer _modelProcessEnqueuer;
    private readonly IModelProcessWorkItemFactory _modelProcessWorkItemFactory;
    private readonly IPublishRolesProcessConfigurationFactory _publishRolesProcessConfigurationFactory;
    private readonly IBackgroundTaskRepository _backgroundTaskRepository;
    private readonly ITaskFailureReasonProvider _taskFailureReasonProvider;
    private readonly IValidator _validator;
    private readonly IValidationMessageProvider _validationMessageProvider;
    /// <summary>
    /// The root container from which each validation run begins its own disposable lifetime scope.
    /// </summary>
    private readonly IContainer _globalContainer;
    /// <summary>
    /// Used for the waits between polls so that those waits receive the tool call's cancellation
    /// token.
    /// </summary>
    private readonly IDelayer _delayer;
    private readonly Serilog.ILogger _logger;
    private readonly ModellerCopilotResourceHelper _resourceHelper;

    /// <summary>
    /// Every dependency is injected once; the class is registered as a single instance and keeps no
    /// per-call state, since all fields are read-only.
    /// </summary>
    public ModelCopilotTools(IOrganizationSource organizationSource, ISecureResourceService resourceService,
        PipelineSummary.ModelSerializer modelSerializer, CopilotModelPatcher copilotModelPatcher,
        ISessionMessageSender sessionMessageSender, ICopilotAccessLevels copilotAccess,
        IResourceRepository resourceRepository, IModelProcessEnqueuer modelProcessEnqueuer,
        IModelProcessWorkItemFactory modelProcessWorkItemFactory,
        IPublishRolesProcessConfigurationFactory publishRolesProcessConfigurationFactory,
        IBackgroundTaskRepository backgroundTaskRepository, ITaskFailureReasonProvider taskFailureReasonProvider,
        IValidator validator, IValidationMessageProvider validationMessageProvider, IContainer globalContainer,
        IDelayer delayer, Serilog.ILogger logger, ModellerCopilotResourceHelper resourceHelper)
    {
        _organizationSource = organizationSource;
        _resourceService = resourceService;
        _modelSerializer = modelSerializer;
        _copilotModelPatcher = copilotModelPatcher;
        _sessionMessageSender = sessionMessageSender;
        _copilotAccess = copilotAccess;
        _resourceRepository = resourceRepository;
        _modelProcessEnqueuer = modelProcessEnqueuer;
        _modelProcessWorkItemFactory = modelProcessWorkItemFactory;
        _publishRolesProcessConfigurationFactory = publishRolesProcessConfigurationFactory;
        _backgroundTaskRepository = backgroundTaskRepository;
        _taskFailureReasonProvider = taskFailureReasonProvider;
        _validator = validator;
        _validationMessageProvider = validationMessageProvider;
        _globalContainer = globalContainer;
        _delayer = delayer;
        _logger = logger;
        _resourceHelper = resourceHelper;
    }

    // Interval between polls of the background task repository while waiting for processing to complete
    private static readonly TimeSpan ProcessPollInterval = TimeSpan.FromSeconds(2);

    // Upper bound on how long tool caller is willing to wait for a processing operation
    private static readonly TimeSpan MaxProcessWait = TimeSpan.FromMinutes(10);

    // Processing options captured from a resource view state, used when queueing a process over an open model
    private record CopilotProcessingOptions(
        ModelResource Model,
        DomainObjectId? SelectedPipelineId = null,
        DomainObjectId? SelectedDataSourceId = null,
        DomainObjectId? SelectedRoleId = null);

    /// <summary>
    /// Returns a fresh array on each read, with tools in this order: the global list tool, the
    /// model detail and patch tools, the three list tools, then validate and process. Each tool's
    /// ShouldInclude decides per context whether it is offered.
    /// </summary>
    public CopilotTool[] Tools
    {
        get
        {
            var tools = new List<CopilotTool>();
            tools.AddRange(GlobalTools);
            tools.Add(GetModelDetailsTool);
            tools.Add(PatchCurrentModelDetailsTool);
            tools.Add(ListPipelinesTool);
            tools.Add(ListDataSourcesTool);
            tools.Add(ListModelRolesTool);
            tools.AddRange(SharedTools);
            return tools.ToArray();
        }
    }

    /// <summary>
    /// Holds only the model list tool, which is offered just for API requests.
    /// </summary>
    private CopilotTool[] GlobalTools => [ListModelsTool];

    /// <summary>
    /// Validate and process work from a view state rather than a ModelIdentifier; both resolve
    /// child resources to their owning model.
    /// </summary>
    private CopilotTool[] SharedTools => [ValidateModelTool, ProcessModelTool];

    // Model-scoped tools require both an open design view (resource and its live view state) and design access
    private bool CanDesignOpenModel(CopilotContext context) => ModellerCopilotResourceHelper.HasOpenModel(context) && _copilotAccess.CanDesign;

    /// <summary>
    /// The cast fixes the delegate type, so the tool's parameters and return type come from the
    /// method signature.
    /// </summary>
    private CopilotTool ListModelsTool => new CopilotTool((Func<CopilotContext, CModelSummary[]>) ListModels)
    {
        Caption = (_, _) => ModellerCopilotToolsText.Tool_GetModelList,
        ShouldInclude = context => context.IsApiRequest
    };

    private CopilotTool GetModelDetailsTool => new CopilotTool((Func<CopilotContext, ModelIdentifier, PipelineSummary.CModel>) GetModelDetails)
    {
        Caption = (_, _) => ModellerCopilotToolsText.GetModelSummary,
        ShouldInclude = ModellerCopilotResourceHelper.HasOpenModel, // Requires an open design view
        Description = "Loads the details of a model, including its name, description and configuration"
    };

    private CopilotTool ListPipelinesTool => new CopilotTool((Func<CopilotContext, ModelIdentifier, CPipelineSummary[]>) ListPipelines)
    {
        Caption = (_, _) => ModellerCopilotToolsText.Tool_GetPipelines,
        ShouldInclude = ModellerCopilotResourceHelper.HasOpenModel,
        Description = "List the pipelines defined in a model."
    };

    private CopilotTool ListDataSourcesTool => new CopilotTool((Func<CopilotContext, ModelIdentifier, CDataSourceSummary[]>) ListDataSources)
    {
        Caption = (_, _) => ModellerCopilotToolsText.ListDataSources,
        ShouldInclude = ModellerCopilotResourceHelper.HasOpenModel,
        Description = "Lists the data sources defined in a model."
    };

    private CopilotTool ListModelRolesTool => new CopilotTool((Func<CopilotContext, ModelIdentifier, CModelRoleSummary[]>) ListModelRoles)
    {
        Caption = (_, _) => ModellerCopilotToolsText.ListModelRoles,
        ShouldInclude = ModellerCopilotResourceHelper.HasOpenModel,
        Description = "Lists the roles defined in a model."
    };

    /// <summary>
    /// This is a Change-category tool and needs approval. Unlike the read tools, it is offered only
    /// when design access is also granted.
    /// </summary>
    private CopilotTool PatchCurrentModelDetailsTool => new CopilotTool((Func<CopilotContext, string, JsonPatching.JsonPatchOperation[], string>) PatchCurrentModelDetails)
    {
        Caption = (_, _) => ModellerCopilotToolsText.Tool_PatchModelConfiguration,
        Category = ToolCategory.Change,
        ShouldInclude = CanDesignOpenModel,
        ApprovalRequestMessage = (_, _) => ModellerCopilotToolsText.Tool_PatchModelConfiguration,
        Description = """
                      Always explain what you are about to change before using the PatchCurrentModelDetails tool,
                      in terms of the result the user will see, not in terms of the change to the document structure.
                      """
    };

    /// <summary>
    /// Needs only an open model, not design access, so callers without design rights can still
    /// validate.
    /// </summary>
    private CopilotTool ValidateModelTool => new CopilotTool((Func<CopilotContext, string, CancellationToken, string>) ValidateModel)
    {
        Caption = (_, _) => ModellerCopilotToolsText.Tool_ValidateModel,
        ShouldInclude = ModellerCopilotResourceHelper.HasOpenModel,
        Description = "Validates the current model, including any unsaved changes to the open resource, and returns a list of errors and warnings, or confirms that validation passed."
    };

    /// <summary>
    /// Offered under the same design-access condition as patching, because it saves the resource
    /// and starts a process.
    /// </summary>
    private CopilotTool ProcessModelTool => new CopilotTool((Func<CopilotContext, string, CancellationToken, Task<string>>) ProcessModel)
    {
        Caption = (_, _) => ModellerCopilotToolsText.Tool_ProcessModel,
        Category = ToolCategory.Change,
        ShouldInclude = CanDesignOpenModel,
        ApprovalRequestMessage = (_, _) => ModellerCopilotToolsText.Tool_ProcessModel,
        Description = "Saves the current resource, then queues a model process and waits for the processing operation to finish."
    };

    /// <summary>
    /// Gives an empty array when no organization is available instead of querying.
    /// </summary>
    private CModelSummary[] ListModels(CopilotContext context)
    {
        var organization = _organizationSource.Organization;
        if (organization is null)
            return [];

        // The search is scoped to the organization and the calling user and is filtered to model
        // resources only.
        var models = _resourceService.SearchAllResourceProperties(organization.TypedId, context.User, ResourceTypeFilter.For<ModelResource>());

        // Each summary prefers the Copilot-specific description and falls back to the plain
        // description when that is null.
        return models
            .Select(r => new CModelSummary
            {
                ResourceId = r.Id,
                Name = r.Name.Value!,
                Description = r.CopilotDescription.Value ?? r.Description.Value
            })
            .ToArray();
    }

    private PipelineSummary.CModel GetModelDetails(CopilotContext context, ModelIdentifier model)
    {
        // The model comes from the identifier through the helper, not from the view state.
        var resource = _resourceHelper.ResolveModelResource(context, model);
        return _modelSerializer.ToCopilotModelConfiguration(resource);
    }

    private CPipelineSummary[] ListPipelines(CopilotContext context, ModelIdentifier model)
    {
        var resource = _resourceHelper.ResolveModelResource(context, model);

        // A descendant search under the model's resource id, so only pipelines beneath this model
        // are returned.
        var pipelines = _resourceService.SearchDescendantResourceProperties(resource.Id, context.User, ResourceTypeFilter.For<PipelineResource>());

        return pipelines.Select(r =>
            {
                // Pipeline-specific data lives in the extended properties. Its PipelineId is
                // wrapped as a DomainObjectId so callers get the domain id next to the resource
                // id.
                var pipelineProperties = ResourcePropertiesHelper.OfTypeOrDefault<PipelineResourceProperties>(r.ExtendedProperties);
                return new CPipelineSummary
                {
                    ResourceId = r.Id,
                    PipelineId = new DomainObjectId(pipelineProperties.PipelineId),
                    Name = r.Name.Value!,
                    Description = r.CopilotDescription.Value ?? r.Description.Value,
                    IsDimension = pipelineProperties.DimensionAnalyticsEnabled,
                    IsMeasureGroup = pipelineProperties.MeasureGroupAnalyticsEnabled
                };
            })
            .ToArray();
    }

    private CDataSourceSummary[] ListDataSources(CopilotContext context, ModelIdentifier model)
    {
        var resource = _resourceHelper.ResolveModelResource(context, model);

        // A descendant search limited to data source resources under the resolved model.
        var dataSources = _resourceService.SearchDescendantResourceProperties(resource.Id, context.User, ResourceTypeFilter.For<DataSourceResource>());

        return dataSources.Select(r =>
            {
                // The package id comes from the data source extended properties and is wrapped as
                // a DataSourcePackageId.
                var dataSourceProperties = ResourcePropertiesHelper.OfTypeOrDefault<DataSourceResourceProperties>(r.ExtendedProperties);
                return new CDataSourceSummary
                {
                    ResourceId = r.Id,
                    Name = r.Name.Value!,
                    PackageId = new DataSourcePackageId(dataSourceProperties.PackageId),
                    Description = r.CopilotDescription.Value ?? r.Description.Value
                };
            })
            .ToArray();
    }

    private CModelRoleSummary[] ListModelRoles(CopilotContext context, ModelIdentifier model)
    {
        var resource = _resourceHelper.ResolveModelResource(context, model);
        // The same descendant search pattern, filtered to model roles.
        var roles = _resourceService.SearchDescendantResourceProperties(resource.Id, context.User, ResourceTypeFilter.For<ModelRoleResource>());

        // Role names use the default-culture value of the name, whereas the other summaries use
        // Name.Value.
        return roles
            .Select(r => new CModelRoleSummary
            {
                ResourceId = r.Id,
                Name = r.Name.DefaultCultureValue!,
                Description = r.CopilotDescription.Value ?? r.Description.Value
            })
            .ToArray();
    }

    private string PatchCurrentModelDetails(CopilotContext context, string viewStateKey, [Description("""
                RFC 6902 JSON Patch operations to apply to the current model configuration. Use GetModelDetails to get the current state and build patches from it.
                It is safe to omit irrelevant properties when creating new objects - the deserializer will replace with the defaults.
                It is not necessary to replace properties with their previous values.
                """), SchemaReference(typeof(PipelineSummary.CModel))] JsonPatching.JsonPatchOperation[] patch)
    {
        // The method checks access itself, independently of ShouldInclude, so a denied call ends
        // in InvalidToolUsageException with an explanatory message.
        if (!_copilotAccess.CanDesign)
            throw new InvalidToolUsageException("Data access is not allowed. Access can be granted from inside the Data Hub interface.");

        // Only a resource view state holding a ModelResource is accepted. An open pipeline, data
        // source or role is rejected here, although validation and processing accept them.
        if (context.GetViewState(viewStateKey) is not IResourceViewState rs || rs.Resource is not ModelResource modelResource)
            throw new InvalidToolUsageException("Specified view state does not belong to a model.");

        // The current serialized configuration is the patch base, so patch paths refer to the
        // CModel shape that GetModelDetails returns.
        var current = _modelSerializer.ToCopilotModelConfiguration(modelResource);

        var patched = _copilotModelPatcher.ApplyPatch(current, patch);

        // The patched configuration is written back into the live resource in memory; nothing is
        // persisted here.
        _modelSerializer.ApplyCopilotUpdateModel(modelResource, patched);

        // Setting the unsaved flag lets SaveUnsavedChanges persist the edit when ProcessModel runs
        // later.
        modelResource.MarkAsUnsaved();

        // Notifies the session that the AI changed this resource, identified by its id.
        _sessionMessageSender.SendEvent(new ResourceChangedByAIEvent(modelResource.Id));

        return "OK";
    }

    /// <summary>
    /// Validates the model visible in the caller's current view. For child resources the owning model
    /// is resolved, and a dedicated scope with a rule set chosen by resource type is built for the validation run.
    /// </summary>
    private string ValidateModel(CopilotContext context, string viewStateKey, CancellationToken cancellationToken)
    {
        // Any resource view state passes this check; whether its resource type is supported is
        // decided later, when the scope is built.
        if (context.GetViewState(viewStateKey) is not IResourceViewState resourceViewState)
            throw new InvalidToolUsageException("Specified view state is not associated with a model.");

        try
        {
            // The scope is disposed when the try block ends, which releases the per-run
            // registrations.
            using var scope = BuildValidationScope(resourceViewState, context);
            // Resolves the rule set that RegisterRuleSet picked for the open resource's type.
            var ruleSet = scope.Resolve<IRuleSet>();
            // Only warnings and errors are kept, so a run that yields only other severities
            // reports a pass.
            var results = _validator.Validate(ruleSet, cancellationToken)
                .Where(r => r.Severity is Severity.Warning or Severity.Error)
                .ToArray();

            return FormatValidationResults(results);
        }
        catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
        {
            // Validation is advisory only - an unexpected validation engine failure must not
            // abort the chat or surface as a tool error
            _logger.Warning(ex, "Validation could not be completed");
            // An InvalidToolUsageException from an unsupported resource type is thrown inside the
            // try, so it also ends up as this message. The exception filter lets failures after
            // cancellation propagate instead.
            return "Validation could not be completed due to an unexpected error.";
        }
    }

    /// <summary>
    /// Builds a scope mirroring the validation-relevant registrations against the open resource.
    /// </summary>
    private ILifetimeScope BuildValidationScope(IResourceViewState resourceViewState, CopilotContext context)
    {
        // A model view uses its resource directly; any other resource goes through
        // ResolveModelFromChildResource, which throws for types it does not handle.
        var modelResource = (resourceViewState.Resource as ModelResource)
                            ?? ResolveModelFromChildResource(resourceViewState.Resource, context);

        return _globalContainer.BeginLifetimeScope(builder =>
        {
            // The model is registered under both its concrete and interface types so that rules
            // depending on either can resolve it.
            builder.RegisterInstance(modelResource)
                .As<ModelResource>()
                .As<IModelResource>();
            builder.RegisterModule<ModelModule>();
            // Makes the same model instance available through the provider interface.
            builder.RegisterInstance(new ModelResourceModelResourceProvider(modelResource))
                .As<IModelResourceProvider>();

            // Adds the resource-specific registrations and exactly one IRuleSet for the four
            // supported types. Other types never reach this point, because model resolution throws
            // first.
            RegisterRuleSet(builder, resourceViewState);
        });
    }

    private static void RegisterRuleSet(ContainerBuilder builder, IResourceViewState resourceViewState)
    {
        switch (resourceViewState.Resource)
        {
            // A model view needs no extra instance, since the model is already registered in the
            // scope.
            case ModelResource:
                builder.RegisterType<ModelRuleSet>().As<IRuleSet>();
                break;

            case PipelineResource pipeline:
                // The open pipeline instance is registered so that the pipeline rules validate its
                // in-memory state.
                builder.RegisterInstance(pipeline)
                    .As<PipelineResource>()
                    .As<IPipelineResource>();
                // A repository for this pipeline is created on first resolve from the scope's
                // factory. It is shared within the scope and exposed as both IRepository and
                // IResourceResolver.
                builder.Register(c => c.Resolve<IRepositoryFactory>().CreateForResource(pipeline))
                    .As<IRepository>()
                    .As<IResourceResolver>()
                    .SingleInstance();
                builder.RegisterType<PipelineWithDependenciesRuleSet>().As<IRuleSet>();
                break;

            case ModelRoleResource role:
                // Roles get no repository registration; only the role instance and its rule set
                // are added.
                builder.RegisterInstance(role)
                    .As<ModelRoleResource>()
                    .As<IModelRoleResource>();
                builder.RegisterType<ModelRoleResourceRuleSet>().As<IRuleSet>();
                break;

            case DataSourceResource dataSource:
                builder.RegisterInstance(dataSource)
                    .As<DataSourceResource>()
                    .As<IDataSourceResource>();
                // Mirrors the pipeline case, with one repository per scope created for this data
                // source.
                builder.Register(c => c.Resolve<IRepositoryFactory>().CreateForResource(dataSource))
                    .As<IRepository>()
                    .As<IResourceResolver>()
                    .SingleInstance();
                builder.RegisterType<DataSourceWithDependenciesRuleSet>().As<IRuleSet>();
                break;
        }
    }

    /// <summary>
    /// The generic state interface passed to the helper differs by child type. Any other resource
    /// type raises InvalidToolUsageException.
    /// </summary>
    private ModelResource ResolveModelFromChildResource(Resource resource, CopilotContext context) => resource switch
    {
        PipelineResource pipeline => _resourceHelper.ResolveModelFromChild<IPipelineState>(pipeline, context),
        DataSourceResource dataSource => _resourceHelper.ResolveModelFromChild<IDataSourceState>(dataSource, context),
        ModelRoleResource role => _resourceHelper.ResolveModelFromChild<IModelRoleState>(role, context),
        _ => throw new InvalidToolUsageException("Validation is not supported for this resource type.")
    };

    private string FormatValidationResults(IReadOnlyCollection<IValidationResult> results)
    {
        // An empty collection produces the pass message before any grouping is done.
        if (results.Count == 0)
            return "Validation passed with no errors or warnings.";

        // Errors are grouped first and warnings second. Non-null groups are joined with a blank
        // line between them.
        string[] groups =
        [
            FormatGroup(results, Severity.Error),
            FormatGroup(results, Severity.Warning)
        ];

        return string.Join(Environment.NewLine + Environment.NewLine, groups.NotNull());
    }

    private async Task<string> ProcessModel(CopilotContext context, string viewStateKey, CancellationToken cancellationToken)
    {
        // Same access check as patching, repeated because this method saves and enqueues work.
        if (!_copilotAccess.CanDesign)
            throw new InvalidToolUsageException("Data access is not allowed. Access can be granted from inside the Data Hub interface.");

        // Resolves the model and any single selection first, so an unsupported view state fails
        // before any check or save.
        var options = ProcessingOptions(context, viewStateKey);

        // Rejects the call while an unfinished process for the same model is found; this check
        // runs before saving, so a rejected call leaves unsaved changes untouched.
        if (IsModelProcessInProgress(options.Model.Id))
            throw new InvalidToolUsageException("A process for this model is already running or queued.");

        // The save happens before the configuration and work item are created.
        SaveUnsavedChanges(context, viewStateKey);

        var processConfiguration = CreateProcessConfiguration(options);

        // The work item is tagged as a manual trigger, and the trigger text names the calling
        // user.
        var workItem = _modelProcessWorkItemFactory.CreateModelProcessWorkItem(options.Model.Id, processConfiguration, context.User,
            TriggerInfo.Manual($"Process by Pelvazo AI on behalf of {context.User.Name}"));

        // Queued under the model's default-culture name.
        _modelProcessEnqueuer.Enqueue(workItem, options.Model.Name.DefaultCultureValue);

        // A null result means the wait ended without a completed task, and the caller then reports
        // the task id as still running.
        var result = await WaitForProcessingToComplete(workItem.TaskId, cancellationToken);

        return result is null
            ? $"Processing has been queued with Task ID {workItem.TaskId}, and is still running. Check the background tasks later to see the current status."
            : SummarizeProcessingResult(result);
    }

    /// <summary>
    /// Saves the open resource before processing, in case the Copilot has made unsaved changes
    /// </summary>
    private void SaveUnsavedChanges(CopilotContext context, string viewStateKey)
    {
        if (context.GetViewState(viewStateKey) is not IResourceViewState resourceViewState
            || resourceViewState.Resource is not { UnsavedChanges: true } resource)
            return;

        // Saved with the repository's default revision (CreateNew), as ProcessController saves.
        _resourceRepository.SaveOrCreate(resource, ResourceRevision.CreateNew);
    }

    /// <summary>
    /// Only tasks from the last 12 hours are inspected; an unfinished model process started earlier
    /// is not seen.
    /// </summary>
    private bool IsModelProcessInProgress(Guid modelId)
    {
        var tasks = _backgroundTaskRepository.GetTasks(new TaskTimeRange(TaskTimeRangeType.LastHours, 12));

        // Any ModelProcessTask whose SourceId matches the model and whose status is not finished
        // counts as in progress.
        return tasks
            .OfType<ModelProcessTask>()
            .Any(task => task.SourceId == modelId && !task.Status.IsFinished());
    }

    /// <summary>
    /// Polls the background task repository until the process task reaches a terminal state or
    /// <see cref="MaxProcessWait"/> elapses. Returns null when the process is still running at
    /// the deadline; the caller can then direct the user to the background tasks page.
    /// </summary>
    private async Task<ModelProcessTask?> WaitForProcessingToComplete(TaskId taskId, CancellationToken cancellationToken)
    {
        // With a 10-minute limit and a 2-second interval, the loop makes at most about 300
        // lookups.
        var deadline = DateTime.UtcNow + MaxProcessWait;

        // The loop stops at the deadline or once the token reports cancellation; both paths return
        // null.
        while (DateTime.UtcNow < deadline && !cancellationToken.IsCancellationRequested)
        {
            // The task is looked up by id on each pass. A missing entry, another task type or an
            // incomplete task all lead to another delay.
            if (_backgroundTaskRepository[taskId] is ModelProcessTask task && task.IsComplete())
                return task;

            await _delayer.Delay(ProcessPollInterval, cancellationToken);
        }

        return null;
    }

    /// <summary>
    /// Maps the three handled statuses to messages and throws ArgumentOutOfRangeException for any
    /// other status.
    /// </summary>
    private string SummarizeProcessingResult(ModelProcessTask task) => task.Status switch
    {
        GarmeFen.Core.BackgroundTasks.TaskStatus.Succeeded => "Processing completed successfully.",
        GarmeFen.Core.BackgroundTasks.TaskStatus.Cancelled => "Processing was cancelled.",
        GarmeFen.Core.BackgroundTasks.TaskStatus.Failed => $"Processing failed.{FormatFailureReasons(task)}",
        _ => throw new ArgumentOutOfRangeException()
    };

    /// <summary>
    /// Resolves the model being processed from the caller's view state, along with the optional
    /// pipeline, data source or role selection taken from the open resource.
    /// </summary>
    private CopilotProcessingOptions ProcessingOptions(CopilotContext context, string viewStateKey)
    {
        if (context.GetViewState(viewStateKey) is not IResourceViewState resourceViewState)
            throw new InvalidToolUsageException("Specified view state is not associated with a model.");

        var resource = resourceViewState.Resource;
        // At most one selection is set, matching the open resource type. For example, an open
        // pipeline yields its owning model with SelectedPipelineId set to the pipeline's Data.Id.
        return resource switch
        {
            PipelineResource pipeline => new CopilotProcessingOptions(
                _resourceHelper.ResolveModelFromChild<IPipelineState>(pipeline, context),
                SelectedPipelineId: pipeline.Data.Id),
            ModelResource model => new CopilotProcessingOptions(model),
            ModelRoleResource role => new CopilotProcessingOptions(
                _resourceHelper.ResolveModelFromChild<IModelRoleState>(role, context),
                SelectedRoleId: role.Data.Id),
            DataSourceResource dataSource => new CopilotProcessingOptions(
                _resourceHelper.ResolveModelFromChild<IDataSourceState>(dataSource, context),
                SelectedDataSourceId: dataSource.Data.Id),
            _ => throw new InvalidToolUsageException("Specified view state is not associated with a model.")
        };
    }

    /// <summary>
    /// Creates a model process configuration, defaulting to a full process of the model's
    /// configured process options
    /// </summary>
    private ModelProcessConfiguration CreateProcessConfiguration(CopilotProcessingOptions scope)
    {
        // The parallelism limits come from the model's own process options.
        var processOptions = scope.Model.Data.ProcessOptions;

        // A selected role switches to the publish-roles configuration built from the model's
        // options, and the full-process settings below are not used.
        if (scope.SelectedRoleId is not null)
            return _publishRolesProcessConfigurationFactory.Create(processOptions);

        // Every other case is a full-refresh publish and process. For example, an open pipeline
        // gives SelectedPipelineIds with that one id and AllPipelinesSelected false, while an open
        // model gives an empty list and AllPipelinesSelected true. Data sources follow the same
        // pattern.
        return new ModelProcessConfiguration(
            PublishWarehouse: true,
            PublishCube: true,
            ProcessWarehouse: true,
            MigrateSourceData: true,
            SkipPreviouslyMigratedPipelines: false,
            MaterializeResult: true,
            ExcludeDependencies: false,
            ProcessCube: true,
            ProcessCubeOffline: false,
            BackupCube: false,
            ProcessDataLoadType: ProcessDataLoadType.FullRefresh,
            MaxParallelMaterializeResult: processOptions.MaxParallelMaterializeResult,
            MaxParallelMaterializeSource: processOptions.MaxParallelMaterializeSource,
            SelectedPipelineIds: scope.SelectedPipelineId is null ? [] : [scope.SelectedPipelineId],
            AllPipelinesSelected: scope.SelectedPipelineId is null,
            SelectedDataScriptIds: [],
            AllDataScriptsSelected: true,
            SelectedDataSourceIds: scope.SelectedDataSourceId is null ? [] : [scope.SelectedDataSourceId],
            AllDataSourcesSelected: scope.SelectedDataSourceId is null,
            SelectedCompanies: [],
            AllCompaniesSelected: true,
            RunWarehouseMaintenance: false,
            Reorganize: false);
    }
}
