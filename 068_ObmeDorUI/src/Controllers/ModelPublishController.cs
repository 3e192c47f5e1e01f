#region

using System;
using System.Linq;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Routing;
using BackgroundTasks = GarmeFen.Core.BackgroundTasks;

#endregion

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Exposes model publishing and task status to client tools. Holds no lock, so publishing never
	/// waits on a read or write lock of the model.
	/// </summary>
	[TypeScriptService]
	[PelvazoRoute(null, OrganizationRoute = true, NoAntiForgery = true)]
	[Lock(LockType.None)]
	public class ModelPublishController : Controller
	{
		private readonly IOrganization organization;
		private readonly IResourcePathLoader resourceLoader;
		private readonly IModelProcessEnqueuer enqueuer;
		private readonly IUserResourceService resourceService;
		private readonly IModelProcessWorkItemFactory modelProcessWorkItemFactory;
		private readonly BackgroundTasks.IBackgroundTaskRepository taskRepository;
		private readonly IScheduledProcessConfigurationFactory scheduledProcessConfigurationFactory;
		private readonly IUserProvider userProvider;

		public ModelPublishController
		(
			IOrganization organization,
			IResourcePathLoader resourceLoader,
			IModelProcessEnqueuer enqueuer,
			IUserResourceService resourceService,
			IModelProcessWorkItemFactory modelProcessWorkItemFactory,
			BackgroundTasks.IBackgroundTaskRepository taskRepository,
			IScheduledProcessConfigurationFactory scheduledProcessConfigurationFactory,
			IUserProvider userProvider
		)
		{
			this.organization = organization;
			this.resourceLoader = resourceLoader;
			this.enqueuer = enqueuer;
			this.resourceService = resourceService;
			this.modelProcessWorkItemFactory = modelProcessWorkItemFactory;
			this.taskRepository = taskRepository;
			this.scheduledProcessConfigurationFactory = scheduledProcessConfigurationFactory;
			this.userProvider = userProvider;
		}

		// API methods look odd, moving on
		#pragma warning disable CA1822

		/// <summary>Starts the Deployment/PublishModel of a model and returns a TaskId that can be used to find the status of the task.</summary>
		/// <returns>TaskId (Guid) referring to the process running the Deployment/PublishModel</returns>
		[SystemAdministratorsOnly]
		[PelvazoRoute(null, AllowAnonymous = true, OrganizationRoute = true, NoAntiForgery = true)]
		public Guid PublishModelForSysAdmin(IResourcePath resourcePath, string processConfigurationName)
		{
			// The publish runs inside a system user context and is queued to run as the system
			// user, so it does not depend on the calling user's rights.
			using (new SystemUserContext())
			{
				return InnerPublishModel(resourcePath, processConfigurationName, InternalUsers.SystemUser);
			}
		}

		/// <summary>Starts the Deployment/PublishModel of a model and returns a TaskId that can be used to find the status of the task.</summary>
		/// <returns>TaskId (Guid) referring to the process running the Deployment/PublishModel</returns>
		// ReSharper disable once UnusedMethodReturnValue.Global - Part of ClientTools APIs 
		public Guid PublishModel(IResourcePath resourcePath, string processConfigurationName)
		{
			// Runs under the calling user, so the queued job is owned by and runs as that user.
			return InnerPublishModel(resourcePath, processConfigurationName, userProvider.User);
		}

		private Guid InnerPublishModel(IResourcePath resourcePath, string processConfigurationName, User runAsUser)
		{
			// A path that does not resolve gives a not found error. The message tells the caller
			// not to start the path with the organization name, which is the usual cause.
			var resourceId = resourceLoader.ResolvePath(resourcePath, organization);
			if (!resourceId.HasValue)
			{
				throw new NotFoundException($"No resource found at '{resourcePath}. Please make sure you do not include organization name in the path'");
			}

			ModelResource model;
			try
			{
				// Loads the model for writing. A resource of another type raises
				// InvalidResourceTypeException, which is reported as not found rather than as a
				// type error.
				model = resourceService.GetForWrite<ModelResource>(resourceId.Value);
			}
			catch (InvalidResourceTypeException)
			{
				throw new NotFoundException($"The resource at '{resourcePath}' is not a Model");
			}

			var job = CreateModelProcessWorkItem(processConfigurationName, model, runAsUser);

			// Must pass name because this might be running as part of another Job which can be in any language as selected by the Job author
			enqueuer.Enqueue(job, model.Name.DefaultCultureValue);

			// The task id is read only after Enqueue, and the cast to Guid assumes the job carries
			// one by then.
			return (Guid)job.TaskId;
		}

		private ModelProcessWorkItem CreateModelProcessWorkItem(string processConfigurationName, ModelResource model, User runAsUser)
		{
			// Resolved before the work item is built, so an unknown or ambiguous configuration
			// name throws and nothing is queued.
			var processConfiguration = GetProcessConfiguration(processConfigurationName, model.Data);
			var process = modelProcessWorkItemFactory.CreateModelProcessWorkItem(
				model.Id,
				scheduledProcessConfigurationFactory.CreateScheduledProcessConfiguration(GetProcessOptions(processConfiguration, model.Data), model),
				runAsUser,
				UI.Processing.TriggerInfo.ClientTools(GetProcessTrigger(processConfigurationName))
			);

			// With no named configuration the work item keeps the factory defaults for
			// configuration id and e-mail.
			if (processConfiguration is not null)
			{
				process.ProcessConfigurationId = processConfiguration.Id;
				process.EmailOn = processConfiguration.SendEmail;
			}

			return process;
		}

		/// <summary>Gets the current state the background task referred to by the provided taskId.</summary>
		[SystemAdministratorsOnly]
		[PelvazoRoute(null, AllowAnonymous = true, OrganizationRoute = true, NoAntiForgery = true)]
		public string? GetTaskStateForSysAdmin(Guid taskId)
		{
			return GetTaskState(taskId);
		}

		/// <summary>Gets the current state the background task referred to by the provided taskId.</summary>
		public string? GetTaskState(Guid taskId)
		{
			// An unknown id is looked up as it stands. Whatever the repository does for a missing
			// task is what the caller gets.
			var id = new BackgroundTasks.TaskId(taskId);
			var task = taskRepository[id];
			return task.Status.ToString();
		}

		private static ScheduledProcessOptions GetProcessOptions(ProcessConfiguration? processConfiguration, IModelState model)
		{
			// With no named configuration, the model's own process options are used, wrapped as
			// scheduled options.
			return processConfiguration is not null ? processConfiguration.Options : new ScheduledProcessOptions(model.ProcessOptions);
		}

		private static ProcessConfiguration? GetProcessConfiguration(string? processConfigurationName, IModelState model)
		{
			// A null or empty name selects no configuration, so the whole model is processed with
			// its default options.
			if (processConfigurationName.IsNullOrEmpty())
			{
				return null; // Process all configurations
			}

			// Names match without regard to case, so "Daily" and "DAILY" are the same
			// configuration. Two such entries are reported as ambiguous rather than picking one.
			var processConfigurations = model.ProcessConfigurations.Where(c => string.Equals(c.Name, processConfigurationName, StringComparison.OrdinalIgnoreCase)).ToArray();

			return processConfigurations.Length switch
			{
				0 => throw new NotFoundException($"Configuration option '{processConfigurationName}' does not exist on model '{model.Name.Display}'"),
				1 => processConfigurations.Single(),
				_ => throw new NotFoundException($"Multiple configuration options called '{processConfigurationName}' exist on model '{model.Name.Display}'. Please rename them."),
			};
		}

		private static string GetProcessTrigger(string? processConfigurationName)
		{
			// The trigger text names the configuration only when one was given, so the task
			// history shows what started it.
			return processConfigurationName.IsNullOrEmpty() ? ModelText.TriggerText_ByClientTools : ModelText.TriggerText_ByClientToolsWithConfiguration.FormatWith(processConfigurationName);
		}
	}
}
