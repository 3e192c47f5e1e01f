/*
 * Serves the configured data source to the client as JSON endpoints: schema refresh and read-back,
 * freshness and connection status, parameters, model server id and the full settings view model.
 * The refresh, column-update and schema-merge actions run through the injected validation runner.
 * RefreshSchema returns its typed result through RunAndValidateAction, which captures the value
 * that the runner's callback produces. The class carries a Write lock attribute, and the query
 * actions carry their own Read lock attribute. Load awaits a settings upgrade before it builds its
 * view model, so that order must be kept.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Models.Parameters;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Threading;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ActionResult = ObmeDor.Core.Actions.ActionResult;

namespace ObmeDor.UI.Controllers
{
	[TypeScriptService]
	[ResourceController]
	[Lock(LockType.Write)]
	public class DataSourceController : Controller
	{
		private readonly IConfiguredDataSource dataSource;
		private readonly ISourceTableViewModelFactory sourceTableViewModelFactory;
		private readonly IDataSourceSchemaRefresher dataSourceSchemaRefresher;
		private readonly DataSourceViewModelFactory dataSourceViewModelFactory;
		private readonly IUpdateAndSaveDataSourceColumnJobFactory updateAndSaveDataSourceColumnJobFactory;
		private readonly IValidationRunner validationRunner;
		private readonly IDataSourceSettingsUpgrader dataSourceSettingsUpgrader;
		private readonly IModelResourceProvider modelResourceProvider;
		private readonly DataSourceResource dataSourceResource;
		private readonly ILogger logger;

		public DataSourceController
		(
			IConfiguredDataSource dataSource,
			ISourceTableViewModelFactory sourceTableViewModelFactory,
			IDataSourceSchemaRefresher dataSourceSchemaRefresher,
			DataSourceViewModelFactory dataSourceViewModelFactory,
			IUpdateAndSaveDataSourceColumnJobFactory updateAndSaveDataSourceColumnJobFactory,
			IValidationRunner validationRunner,
			IDataSourceSettingsUpgrader dataSourceSettingsUpgrader,
			IModelResourceProvider modelResourceProvider,
			DataSourceResource dataSourceResource,
			ILogger logger
		)
		{
			this.dataSource = dataSource;
			this.sourceTableViewModelFactory = sourceTableViewModelFactory;
			this.dataSourceSchemaRefresher = dataSourceSchemaRefresher;
			this.dataSourceViewModelFactory = dataSourceViewModelFactory;
			this.updateAndSaveDataSourceColumnJobFactory = updateAndSaveDataSourceColumnJobFactory;
			this.validationRunner = validationRunner;
			this.dataSourceSettingsUpgrader = dataSourceSettingsUpgrader;
			this.modelResourceProvider = modelResourceProvider;
			this.dataSourceResource = dataSourceResource;
			this.logger = logger;
		}

		/// <summary>Refreshed the schema of the data source.</summary>
		public Task<JsonNetResult<ActionResult>> RefreshSchema()
		{
			// RunAndValidateAction wraps the refresh so the validation runner surrounds it and its
			// ActionResult is still handed back; because the token is CancellationToken.None, the
			// refresh cannot be cancelled from this request.
			var result = JsonNetResult.Create(RunAndValidateAction(() => dataSourceSchemaRefresher.RefreshSchema(dataSource, CancellationToken.None)));
			logger.Debug("Refresh data source schema request finished");
			return result;
		}

		/// <summary>Will update all existing columns based on the existing source column.</summary>
		public Task UpdateDataSourceColumns()
		{
			// The job is built by the factory and run inside the validation runner. It logs to the
			// static Serilog Log.Logger, not the injected logger, and the client gets only task
			// completion, with no value.
			return validationRunner.RunAndValidateAsync(() => updateAndSaveDataSourceColumnJobFactory.UpdateDataSourceColumns().RunAsync(Log.Logger, CancellationToken.None));
		}

		/// <summary>Runs no-schema-change-merge on all pipelines.</summary>
		public Task MergeSchemaForAllPipelines()
		{
			// Same shape as UpdateDataSourceColumns, differing only in which job the factory
			// builds.
			return validationRunner.RunAndValidateAsync(() => updateAndSaveDataSourceColumnJobFactory.MergeSchemaOnly().RunAsync(Log.Logger, CancellationToken.None));
		}

		/// <summary>Returns the source schema of the data source, as a tree.</summary>
		[Lock(LockType.Read)]
		public JsonNetResult<DataSourceSchemaViewModel> ReadSchema()
		{
			return JsonNetResult.Create(sourceTableViewModelFactory.CreateDataSourceSchemaViewModel());
		}

		[Lock(LockType.Read)]
		public JsonNetResult<bool> IsSchemaFresh()
		{
			return JsonNetResult.Create(dataSource.IsSourceSchemaFresh);
		}

		/// <summary>Returns the Model Server that the resource referred to by its qualified name</summary>
		/// <returns>Server name or id</returns>
		[Lock(LockType.Read)]
		public string? ModelServerId()
		{
			// The nullable return type means callers must handle a missing server id.
			return modelResourceProvider.FindModelResource().Safe(r => r.ModelServerId.ToString());
		}

		/// <summary>Get list of parameter</summary>
		[Lock(LockType.Read)]
		[SuppressMessage("Design", "CA1024:Use properties where appropriate", Justification = "Part of Client Tools API")]
		public JsonNetResult<IEnumerable<IParameterViewModel>> Parameters()
		{
			// Each parameter becomes a SystemParameterViewModel or a UserParameterViewModel
			// through ParameterViewModel.
			return JsonNetResult.Create(dataSource.Parameters.Select(ParameterViewModel));
		}

		/// <summary>Last known connection status of the data source</summary>
		/// <returns>'undefined' is a special case and means the connection hasn't been tested yet.</returns>
		[Lock(LockType.Read)]
		public JsonNetResult<ActionResultType?> LastKnownConnectionStatus()
		{
			// The stored composite test result is collapsed into one status by
			// GetEffectiveResultType. The nullable result type lets the 'undefined' case reach the
			// client.
			return JsonNetResult.Create(dataSource.LastKnownConnectionStatus.SafeNullable(GetEffectiveResultType));
		}

		// API methods look odd, moving on
		#pragma warning disable CA1822

		/// <summary>Loads a data source.</summary>
		[Lock(LockType.Read)]
		public async Task<JsonNetResult<DataSourceViewModel>> Load()
		{
			// Settings are upgraded first so the view model built next reflects them; swapping
			// these awaits would expose pre-upgrade settings.
			await dataSourceSettingsUpgrader.UpgradeSettings(dataSourceResource);
			// An explicit serializer is used instead of JsonNetResult.Create so the client JSON
			// settings are extended with the OneOf converter.
			return new JsonNetResult<DataSourceViewModel>
			(
				await dataSourceViewModelFactory.Create(),
				JsonSerializer.Create(OneOfConverterSettings.WithOneOfConverter(JsonSettings.Client))
			);
		}

		/// <summary>
		/// Adapts a value-returning action to a runner that only awaits. The lambda stores the
		/// action's result in a captured local, which is returned once the runner completes. If the
		/// runner never invokes the lambda, default(T) is returned.
		/// </summary>
		private async Task<T?> RunAndValidateAction<T>(Func<Task<T?>> action)
		{
			T? result = default;
			await validationRunner
				.RunAndValidateAsync(async () => result = await action().ConfigureAwait(false))
				.ConfigureAwait(false);

			return result;
		}

		/// <summary>
		/// Example: results {Success, Information, Warning} give Warning, and {Warning, Failed}
		/// give Failed. Results that hold only Success or Information, or no results at all, give
		/// Success, because neither Failed nor Warning is in the set.
		/// </summary>
		private static ActionResultType GetEffectiveResultType(CompositeTestConnectionResult testConnectionResult)
		{
			var resultTypes = testConnectionResult.Results.Select(r => r.ResultType).ToHashSet();
			if (resultTypes.Contains(ActionResultType.Failed))
			{
				return ActionResultType.Failed; // Emphasize from user's perspective
			}

			if (resultTypes.Contains(ActionResultType.Warning))
			{
				return ActionResultType.Warning; // Being a warning takes precedence over ActionResultType.Information
			}

			return ActionResultType.Success;
		}

		/// <summary>
		/// Match picks one of the two lambdas by the parameter's kind and wraps the parameter in
		/// the matching view model type.
		/// </summary>
		private IParameterViewModel ParameterViewModel(IParameter parameter)
		{
			return parameter.Match<IParameterViewModel>(
				system => new SystemParameterViewModel(system),
				user => new UserParameterViewModel(user)
			);
		}
	}
}
