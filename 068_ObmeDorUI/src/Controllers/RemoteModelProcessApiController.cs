/*
 * Exposes remote endpoints that queue model processing runs, cancel background tasks, download
 * task logs, list process run infos and recalculate model warehouse usage. Each processing action
 * loads the model for write, builds a ModelProcessWorkItem through the work item and scheduled
 * configuration factories, hands it to the enqueuer under the model's default-culture name, and
 * logs the request. Those actions and Cancel run inside a SystemUserContext that is disposed when
 * the action returns. Missing models, configurations or tasks surface as NotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Models.BackgroundTasks;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace ObmeDor.UI.Controllers {
    /// <summary>
    /// Session state is disabled, so these requests neither read nor wait on the ASP.NET session
    /// lock.
    /// </summary>
    [PelvazoRoute(AllowAnonymous = true)]
    [SystemAdministratorsOnly]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    public class RemoteModelProcessApiController : Controller {
        readonly ILogger _logger;
        readonly IModelProcessEnqueuer _enqueuer;
        readonly IInsecureResourceService _insecureResourceService;
        readonly IModelProcessWorkItemFactory _modelProcessWorkItemFactory;
        readonly IScheduledProcessConfigurationFactory _scheduledProcessConfigurationFactory;
        readonly IBackgroundTaskRepository _taskRepository;
        readonly IProcessRunInfoBuilder _processRunInfoBuilder;
        readonly IWorkBus _workBus;
        readonly ITaskLogBuilder _taskLogBuilder;
        readonly IModelWarehouseInfoUpdater _modelWarehouseInfoUpdater;

        public RemoteModelProcessApiController(
            ILogger logger,
            IModelProcessEnqueuer enqueuer,
            IInsecureResourceService insecureResourceService,
            IModelProcessWorkItemFactory modelProcessWorkItemFactory,
            IScheduledProcessConfigurationFactory scheduledProcessConfigurationFactory,
            IBackgroundTaskRepository taskRepository,
            IProcessRunInfoBuilder processRunInfoBuilder,
            IWorkBus workBus,
            ITaskLogBuilder taskLogBuilder,
            IModelWarehouseInfoUpdater modelWarehouseInfoUpdater) {
            _logger = logger;
            _enqueuer = enqueuer;
            _insecureResourceService = insecureResourceService;
            _modelProcessWorkItemFactory = modelProcessWorkItemFactory;
            _scheduledProcessConfigurationFactory = scheduledProcessConfigurationFactory;
            _taskRepository = taskRepository;
            _processRunInfoBuilder = processRunInfoBuilder;
            _workBus = workBus;
            _taskLogBuilder = taskLogBuilder;
            _modelWarehouseInfoUpdater = modelWarehouseInfoUpdater;
        }

        /// <summary>
        /// Returns whatever CreateAllProcessRunInfos builds; the call cannot be cancelled because
        /// CancellationToken.None is passed.
        /// </summary>
        public async Task<JsonNetResult<IReadOnlyList<ProcessRunInfo>>> GetModels() {
            IReadOnlyList<ProcessRunInfo> models =
                await _processRunInfoBuilder.CreateAllProcessRunInfos(CancellationToken.None);

            return JsonNetResult.Create(models);
        }

        /// <summary>
        /// Queues a run with the model's own stored process options unchanged, and returns an empty
        /// result once Enqueue returns.
        /// </summary>
        public ActionResult ProcessModel(Guid modelResourceId) {
            using (new SystemUserContext()) {
                ModelResource model = FindModel(modelResourceId);
                ModelProcessWorkItem item = CreateDefaultProcessWorkItem(model);
                _enqueuer.Enqueue(item, model.Name.DefaultCultureValue);
                _logger.Information("Processing {Model} with default configuration remotely",
                    model.Name.DefaultCultureValue);
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Follows the same flow as ProcessModel, except the copied options force the data load
        /// type to FullRefresh.
        /// </summary>
        public ActionResult ProcessModelWithFullLoad(Guid modelResourceId) {
            using (new SystemUserContext()) {
                ModelResource model = FindModel(modelResourceId);
                ModelProcessWorkItem item = CreateFullLoadProcessWorkItem(model);
                _enqueuer.Enqueue(item, model.Name.DefaultCultureValue);
                _logger.Information("Processing {Model} with full load configuration remotely",
                    model.Name.DefaultCultureValue);
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Looks up the process configuration on the model before building the item, so an unknown
        /// configuration id fails with NotFoundException and nothing is queued.
        /// </summary>
        public ActionResult ProcessModelWithConfiguration(Guid modelResourceId, Guid processConfigurationId) {
            using (new SystemUserContext()) {
                ModelResource model = FindModel(modelResourceId);
                ProcessConfiguration config = FindProcessConfiguration(model, processConfigurationId);
                ModelProcessWorkItem item = CreateConfiguredProcess(model, config);
                _enqueuer.Enqueue(item, model.Name.DefaultCultureValue);
                _logger.Information("Processing {Model} with configuration {ProcessConfiguration} remotely",
                    model.Name, config.Name);
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Sends the cancellation to the work bus by task id alone; the id is not checked against
        /// the task repository first.
        /// </summary>
        public ActionResult Cancel(Guid taskId) {
            using (new SystemUserContext()) {
                _workBus.Cancel(new TaskId(taskId));
                _logger.Information("Cancelled {TaskId} remotely", taskId);
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Log, TechnicalProcessLog and SimpleTaskLog follow one pattern: resolve the task or throw
        /// NotFoundException, then let the log builder produce the file.
        /// </summary>
        public FileResult Log(Guid taskId) {
            ITask task = GetForTaskId(taskId);
            return _taskLogBuilder.Build(task);
        }

        public FileResult TechnicalProcessLog(Guid taskId) {
            ITask task = GetForTaskId(taskId);
            return _taskLogBuilder.BuildTechnicalProcessLog(task);
        }

        public FileResult SimpleTaskLog(Guid taskId) {
            ITask task = GetForTaskId(taskId);
            return _taskLogBuilder.BuildSimpleTaskLog(task);
        }

        /// <summary>
        /// Reports the outcome as a plain string: true from the updater yields "OK", and false
        /// yields "Model not found".
        /// </summary>
        public JsonNetResult<string> RecalculateModelUsage(Guid modelResourceId) {
            bool found = _modelWarehouseInfoUpdater.UpdateWarehouseInfo(modelResourceId, CancellationToken.None);
            return JsonNetResult.Create(found ? "OK" : "Model not found");
        }

        /// <summary>
        /// Turns a null from the repository indexer into a NotFoundException carrying the id.
        /// </summary>
        ITask GetForTaskId(Guid taskId) {
            return _taskRepository[new TaskId(taskId)]
                   ?? throw new NotFoundException($"Task with taskId :{taskId} does not exist");
        }

        ModelProcessWorkItem CreateDefaultProcessWorkItem(ModelResource model) {
            return CreateWorkItemWithOptions(model, new ScheduledProcessOptions(model.Data.ProcessOptions));
        }

        /// <summary>
        /// The object initializer runs after the constructor copies model.Data.ProcessOptions, so
        /// only the load type differs from the default run.
        /// </summary>
        ModelProcessWorkItem CreateFullLoadProcessWorkItem(ModelResource model) {
            return CreateWorkItemWithOptions(model,
                new ScheduledProcessOptions(model.Data.ProcessOptions) {
                    ProcessDataLoadType = ProcessDataLoadType.FullRefresh
                });
        }

        /// <summary>
        /// Marks the run as support-triggered with localized text and runs it as the model's
        /// context user.
        /// </summary>
        ModelProcessWorkItem CreateWorkItemWithOptions(ModelResource model,
            ScheduledProcessOptions scheduledProcessOptions) {
            return _modelProcessWorkItemFactory.CreateModelProcessWorkItem(
                model.Id,
                _scheduledProcessConfigurationFactory.CreateScheduledProcessConfiguration(scheduledProcessOptions,
                    model),
                model.ContextUser,
                TriggerInfo.Support(
                    Localization.ModelText.TriggerText_BySupport));
        }

        /// <summary>
        /// Beyond the shared factory call, the item records which configuration started it and
        /// takes its email flag from that configuration. It also emails a snapshot list of all
        /// current model owners.
        /// </summary>
        ModelProcessWorkItem CreateConfiguredProcess(ModelResource model, ProcessConfiguration config) {
            ModelProcessWorkItem item = _modelProcessWorkItemFactory.CreateModelProcessWorkItem(model.Id,
                _scheduledProcessConfigurationFactory.CreateScheduledProcessConfiguration(config.Options, model),
                model.ContextUser,
                TriggerInfo.Support(Localization.ModelText.TriggerText_BySupportWithConfiguration.FormatWith(
                    config.Name)));

            item.ProcessConfigurationId = config.Id;
            item.EmailOn = config.SendEmail;
            item.EmailTo = model.ModelOwners.ToList();
            return item;
        }

        /// <summary>
        /// SingleOrDefault returns null when nothing matches, and that null becomes
        /// NotFoundException. Two configurations with the same id would throw
        /// InvalidOperationException instead.
        /// </summary>
        static ProcessConfiguration FindProcessConfiguration(ModelResource model, Guid processConfigurationId) {
            return model.Data.ProcessConfigurations.SingleOrDefault(config =>
                       config.Id == processConfigurationId)
                   ?? throw new NotFoundException(
                       $"Model {model.Id} does not contain {processConfigurationId}");
        }

        ModelResource FindModel(Guid modelResourceId) {
            // Loads the model through GetForWrite; a null result becomes a NotFoundException
            // naming the id.
            ModelResource model = _insecureResourceService.GetForWrite<ModelResource>(modelResourceId);
            if (model == null)
                throw new NotFoundException($"Model {modelResourceId} not found");
            return model;
        }
    }
}
