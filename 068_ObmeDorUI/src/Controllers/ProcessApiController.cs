/*
 * Queues model processing from HTTP requests, either through a named process configuration or for
 * one named pipeline. Both actions first find the model by name in the organization as the current
 * user. They then resolve the second name against that model, turning zero or several matches into
 * a NotFoundException. Next they build scheduled options through the scheduled-configuration
 * factory and wrap them in a ModelProcessWorkItem that is credited to the API user. Finally they
 * enqueue the item and answer 202 Accepted, so the response only confirms queuing and carries no
 * processing result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Mvc;
using System.Web.SessionState;
using Autofac.AttributeExtensions;
using OneOf;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;

namespace ObmeDor.UI.Controllers;

[PelvazoRoute(OrganizationRoute = true, AllowApiUser = true)]
// Do not force session state
[SessionState(SessionStateBehavior.Disabled)]
public class ProcessApiController : Controller
{
    private readonly ISecureResourceService _resourceService;
    /// <summary>
    /// Organization that scopes the model search in ModelResource.
    /// </summary>
    private readonly OrganizationId _organizationId;
    private readonly IUserProvider _userProvider;
    private readonly IModelProcessEnqueuer _enqueuer;
    private readonly IScheduledProcessConfigurationFactory _scheduledProcessConfigurationFactory;
    private readonly IModelProcessWorkItemFactory _modelProcessWorkItemFactory;
    private readonly IModelProcessConfigurationLocator _processConfigurationLocator;

    public ProcessApiController(
        ISecureResourceService resourceService,
        OrganizationId organizationId,
        IUserProvider userProvider,
        IModelProcessEnqueuer enqueuer,
        IScheduledProcessConfigurationFactory scheduledProcessConfigurationFactory,
        IModelProcessWorkItemFactory modelProcessWorkItemFactory,
        IModelProcessConfigurationLocator processConfigurationLocator)
    {
        _resourceService = resourceService;
        _organizationId = organizationId;
        _userProvider = userProvider;
        _enqueuer = enqueuer;
        _scheduledProcessConfigurationFactory = scheduledProcessConfigurationFactory;
        _modelProcessWorkItemFactory = modelProcessWorkItemFactory;
        _processConfigurationLocator = processConfigurationLocator;
    }

    /// <summary>
    /// Runs a stored process configuration: for "Sales" and "Nightly", finds model "Sales",
    /// resolves "Nightly" among its configurations, builds the work item from that configuration's
    /// options and queues it.
    /// </summary>
    public ActionResult ProcessModel(string modelName, string processConfiguration)
    {
        var modelResource = ModelResource(modelName);

        // The locator reports one of three outcomes, and Match either yields the configuration or
        // throws, so resolvedConfiguration is never a missing or ambiguous value.
        OneOf<ProcessConfiguration, MultipleConfigurationsFound, NoConfigurationsFound> configurationResult =
            _processConfigurationLocator.ProcessConfiguration(processConfiguration, modelResource.Data);

        var resolvedConfiguration = configurationResult.Match(
            p => p,
            multiple => throw new NotFoundException(
                $"Multiple configuration options called '{processConfiguration}' exist on model '{modelResource.Data.Name.Display}'. Please rename them."),
            noneFound => throw new NotFoundException(
                $"Configuration option '{processConfiguration}' does not exist on model '{modelResource.Data.Name.Display}'"));

        var workItem = CreateModelProcessWorkItem(resolvedConfiguration, modelResource);

        // The queue key is the model's default-culture name taken from the resource, not the
        // modelName argument; ProcessPipeline passes the argument as given instead.
        _enqueuer.Enqueue(workItem, modelResource.Name.DefaultCultureValue);
        return new HttpStatusCodeResult(HttpStatusCode.Accepted);
    }

    /// <summary>
    /// Turns a stored configuration into a work item, then copies the fields the factory does not
    /// take as arguments.
    /// </summary>
    private ModelProcessWorkItem CreateModelProcessWorkItem(
        ProcessConfiguration processConfiguration,
        ModelResource model)
    {
        var scheduledProcessConfiguration =
            _scheduledProcessConfigurationFactory.CreateScheduledProcessConfiguration(processConfiguration.Options,
                model);

        var workItem = _modelProcessWorkItemFactory.CreateModelProcessWorkItem(
            model.Id,
            scheduledProcessConfiguration,
            _userProvider.User,
            TriggerInfo.ApiUser(ModelText.TriggerText_ApiProcessWithUser.FormatWith(_userProvider.User.Name)));

        // These assignments come after the factory call, so they override whatever the factory put
        // in these fields. Email recipients are the model owners, snapshotted into a new list by
        // ToList.
        workItem.ProcessConfigurationId = processConfiguration.Id;
        workItem.EmailOn = processConfiguration.SendEmail;
        workItem.EmailTo = model.ModelOwners.ToList();
        return workItem;
    }

    /// <summary>
    /// Runs a single pipeline with the fixed options built in CreatePipelineProcessWorkItem; an
    /// unknown or duplicated model or pipeline name throws before anything is queued.
    /// </summary>
    public ActionResult ProcessPipeline(string modelName, string pipelineName)
    {
        var modelResource = ModelResource(modelName);
        var pipelineResource = PipelineResource(pipelineName, modelResource);

        var workItem = CreatePipelineProcessWorkItem(modelResource, pipelineResource);

        _enqueuer.Enqueue(workItem, modelName);
        return new HttpStatusCodeResult(HttpStatusCode.Accepted);
    }

    /// <summary>
    /// Exact-count match on the name: 0 results throws "does not exist", 1 returns it, 2 or more
    /// throws "Multiple models". ToList materializes the search once, so Count and Single see the
    /// same results.
    /// </summary>
    private ModelResource ModelResource(string modelName)
    {
        var models = _resourceService.SearchAllResourcesOfType<ModelResource>(
            _organizationId,
            _userProvider.User,
            new ResourceNameFilter(modelName)).ToList();

        return models.Count switch
        {
            0 => throw new NotFoundException($"Model '{modelName}' does not exist."),
            1 => models.Single(),
            _ => throw new NotFoundException($"Multiple models called '{modelName}' exist. Please rename them.")
        };
    }

    /// <summary>
    /// Searches only below the given model, so a pipeline with the same name under another model
    /// neither matches nor makes the result ambiguous.
    /// </summary>
    private PipelineResource PipelineResource(string pipelineName, ModelResource model)
    {
        var pipelines = _resourceService.SearchDescendantResourcesOfType<PipelineResource>(
            model.Id,
            _userProvider.User,
            new ResourceNameFilter(pipelineName)).ToList();

        if (pipelines.None())
        {
            throw new NotFoundException(
                $"Pipeline '{pipelineName}' does not exist on model '{model.Data.Name.Display}'");
        }
        // Checked after None, so from here on exactly one pipeline remains and Single cannot
        // throw.
        if (pipelines.Count > 1)
        {
            throw new NotFoundException(
                $"Multiple pipelines called '{pipelineName}' exist on model '{model.Data.Name.Display}'. Please rename them.");
        }

        return pipelines.Single();
    }

    /// <summary>
    /// Fixed options: only this pipeline, with every data script, data source and company included.
    /// The warehouse is processed and results materialized with up to 4 in parallel, while the cube
    /// is not processed online or offline.
    /// </summary>
    private ModelProcessWorkItem CreatePipelineProcessWorkItem(ModelResource model, PipelineResource pipeline)
    {
        var options = new ScheduledProcessOptions
        {
            SelectedPipelineIds = new[] { pipeline.Data.Id },
            SelectedTags = new List<PipelineTag>(),
            SelectedDataScriptIds = new List<ProcessScriptId>(),
            SelectedDataSourceIds = new List<DomainObjectId>(),
            SelectedCompanies = new List<CompanyValue>(),
            AllDataScriptsSelected = true,
            AllPipelinesSelected = false,
            AllDataSourcesSelected = true,
            AllCompaniesSelected = true,
            ProcessWarehouse = true,
            ProcessCube = false,
            ProcessCubeOffline = false,
            MaxParallelMaterializeSource = 4,
            MigrateSourceData = true,
            MaxParallelMaterializeResult = 4,
            ProcessDataLoadType = ProcessDataLoadType.Default,
            MaterializeResult = true,
        };

        var scheduledProcessConfiguration =
            _scheduledProcessConfigurationFactory.CreateScheduledProcessConfiguration(options, model);
        var workItem = _modelProcessWorkItemFactory.CreateModelProcessWorkItem(
            model.Id,
            scheduledProcessConfiguration,
            _userProvider.User,
            TriggerInfo.ApiUser(ModelText.TriggerText_ApiProcessWithUser.FormatWith(_userProvider.User.Name)));
        return workItem;
    }
}
