/*
 * Drives the import wizard for an Import resource and keeps its working state in the state pocket:
 * the pipeline of remaining stages and a view-state key. Initialize creates a pipeline for an
 * unpersisted import and ensures a key exists. InitializeImport then either resumes that pipeline
 * or reports success straight away. ContinueImport runs stages until they finish or a conflict
 * stops them, and ResolveConflicts sets a resolution and resumes. When every stage finishes, the
 * pipeline is cleared and the response says whether connections or references still need the
 * user's attention.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Serilog;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security.Licensing;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
	public class ImportController : ResourceController<Import>
	{
		private IResourceRepository _resourceRepository;
		private IViewStateRepository _viewStateRepository;
		private ImportViewStateFactory _viewStateFactory;
		private IImportReferencesProviderFactory _importReferencesProviderFactory;
		private IImportPipelineFactory _importPipelineFactory;

		public ImportController(string statePocketKey) : base(statePocketKey)
		{
			// The fields are filled from the arguments that Construct.With passes to this
			// delegate, and later methods rely on them being set.
			GarmeFen.Portal.Modules.FakeInjection.Construct.With(delegate(
				IResourceRepository resourceRepository,
				IViewStateRepository viewStateRepository,
				ImportViewStateFactory viewStateFactory,
				IImportReferencesProviderFactory createReferencesProvider,
				IImportPipelineFactory importPipelineFactory)
			{
				_resourceRepository = resourceRepository;
				_viewStateRepository = viewStateRepository;
				_viewStateFactory = viewStateFactory;
				_importReferencesProviderFactory = createReferencesProvider;
				_importPipelineFactory = importPipelineFactory;
			});
		}

		internal const string PipelineKey = "Pipeline";

		internal IImportPipeline Pipeline
		{
			get => StatePocket[PipelineKey] as IImportPipeline;
			set => StatePocket[PipelineKey] = value;
		}

		public void Initialize()
		{
			// Only an unpersisted import gets a fresh pipeline; for a persisted one, whatever the
			// state pocket already holds is kept.
			if (!ResourceInstance.IsPersisted)
			{
				Pipeline = _importPipelineFactory.Create(ResourceInstance);
			}

			if (ViewStateKey == null)
			{
				ViewStateKey = Pelvazo.Web.Core.Resources.ViewStateKey.Generate();
			}
		}

		public int ChangeActiveStep(int currentStep)
		{
			// Steps only move forward. With LastVisitedStep 2, a call with 4 stores and returns 4,
			// while a call with 1 leaves 2 stored and returns 2.
			var lastStep = ResourceInstance.LastVisitedStep;
			if (lastStep == currentStep)
			{
				return currentStep;
			}

			var desiredStep = Math.Max(lastStep, currentStep);
			
			if (desiredStep > lastStep)
			{
				ResourceInstance.LastVisitedStep = desiredStep;
			}

			return desiredStep;
		}

		public AttemptImportResponse InitializeImport()
		{
			// A pipeline in the state pocket means stages remain to run. Null means the import
			// finished or never had one, so the current state is reported as success.
			var assumingImportProgressed = Pipeline != null;
			return assumingImportProgressed
				? ContinueImport()
				: Success();
		}

		private AttemptImportResponse Success()
		{
			// A view state is saved under ViewStateKey before responding, and the response carries
			// the state pocket key plus the three connection and reference flags.
			var viewState = _viewStateFactory.CreateViewState(ResourceInstance, ViewStateKey);
			_viewStateRepository.Save(viewState);
			var response = AttemptImportResponse.Success(ResourceInstance, StatePocket.StatePocketKey);
			response.HasConnections = HasConnections;
			response.HasMissingReferences = HasMissingReferences;
			response.HasMissingConnections = HasMissingConnections;

			return response;
		}

		public AttemptImportResponse TryImport()
		{
			return ContinueImport();
		}

		public AttemptImportResponse ResolveConflicts(ConflictResolution resolution)
		{
			// A pipeline must be in the state pocket here; it survives a conflict because only a
			// completed run clears it.
			Pipeline.ConflictResolution = resolution; 
			return ContinueImport();
		}
		 
		private AttemptImportResponse ContinueImport()
		{
			try
			{
				// Each remaining stage is created by the factory and run against the shared
				// pipeline, and a later call asks the pipeline again for what remains.
				var remainingStages = Pipeline.RemainingStages();
				foreach (ImportStage importStage in remainingStages)
				{
					_importPipelineFactory
						.CreateStage(importStage)
						.Go(Pipeline);
				}
			}
			catch (ConflictImportException icex)
			{
				// A conflict returns without clearing Pipeline, so ResolveConflicts can resume it.
				// Any other error is logged with the import's name and also leaves the pipeline in
				// place.
				return ConflictImportResponse.FromException(icex);
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Error importing {FileName}", ResourceInstance.Name);
				return AttemptImportResponse.FromException(ex);
			}

			return CreateAttemptImportResponse();
		}


		public Progress CurrentProgress => Pipeline?.CurrentProgress;

		public bool IsDeleted => 
			new ResourceReference<Import>(ResourceInstance.Id, null)
				.ResourceExists == false;

		public ViewStateKey ViewStateKey
		{
			get => StatePocket["ViewStateKey"] as ViewStateKey;
			private set => StatePocket["ViewStateKey"] = value;
		}

		private AttemptImportResponse CreateAttemptImportResponse()
		{
			// Clearing the pipeline marks the import as finished, so a later InitializeImport goes
			// straight to Success. Folder option providers on the current page are then marked
			// dirty.
			Pipeline = null;
			RefreshFolderOptionItems();

			if (HasConnections || HasMissingReferences || HasMissingConnections)
			{
				// this should be fixable through user action
				ResourceInstance.References.ForEach(rr => rr.RefreshFromPersistence());

				return Success();
			}

			// this is a 'terminal' non-fixable success condition
			return AttemptImportResponse.Complete(ResourceInstance);
		}

		private bool HasMissingConnections =>
			ResourceInstance.References
				.Select(r => r.ResourceForRead)
				.Any(r => r.IfIs<IRequiresACubeConnection>(r1 => r1.Connection == null));

		/// <summary>
		/// A reference counts if its resource needs a model server, has at least one cube
		/// connection, or reports any connection key.
		/// </summary>
		private bool HasConnections =>
			ResourceInstance.References
				.Select(r => r.ResourceForRead)
				.Where(r =>
					{
						if (r is IRequiresAModelServer) { return true; }
					
						if (IfIsUtils.IfIs<IHasCubeConnections>(r, r1 => r1.Connections.Any())) { return true; }
					
						if (r.GetAllConnectionKeys().Any()) { return true; }

						return false;
					})
				.Any();

		private bool HasMissingReferences
		{
			get
			{
				// Unlike the other checks, this one walks every reference the provider finds for
				// the import and is true if any of them no longer exists.
				return _importReferencesProviderFactory
					.CreateProvider(ResourceInstance)
					.GetAllReferences()
					.Any(reference => reference.ResourceExists == false);
			}
		}


		private void RefreshFolderOptionItems()
		{
			GlobalOptions.ForPageKey(PageKey.Current)
				.OptionProvidersOfType<FolderViewOptionProvider>()
				.ForEach(o => o.MarkAsDirty());
		}

		public static string GetMissingLicenseInfoHtml(IEnumerable<Resource> resources)
		{
			// Licensed resources are grouped by solution name, and the rest by text describing
			// their missing licensed features. For example, resources A and B in group G give one
			// outer selectable item G, wrapping inner items "A (type)" and "B (type)", all
			// HTML-encoded. An empty input yields only the opening and closing list tags.
			var missingResources = MissingLicenseResourceGroups(resources);

			var sb = new StringBuilder("<ul>");
			foreach (var missingResource in missingResources)
			{
				var resourcesListItems = string.Join("</li><li>", missingResource
					.Select(r => HttpUtility.HtmlEncode($"{r.Name.Value} ({r.ResourceTypeName})")));

				sb.Append($"<li class=\"selectable\">{HttpUtility.HtmlEncode(missingResource.Key)}<ul><li>{resourcesListItems}</li></ul></li>");
			}

			sb.Append("</ul>");

			return sb.ToString();
		}

		private static IEnumerable<IGrouping<string, Resource>> MissingLicenseResourceGroups(IEnumerable<Resource> resources)
		{
			return resources
				.Select(resource =>
				{
					var properties = resource.Properties;
					return new KeyValuePair<string, Resource>(
						  properties.Licensed
						? properties.SolutionName
						: ResourceLicensing
							.MissingLicensedFeatures(properties)
							.Accept(new StringifyLicenseFeatureConstraintVisitor()),
						resource);
				})
				.GroupBy(r => r.Key, r => r.Value);
		}

		/// <summary>
		/// The wizard's "remove resources with errors": the imported resources that fail validation
		/// are deleted and dropped from the import's references.
		/// </summary>
		public void RemoveErrorResources()
		{
			var errorMap = new GarmeFen.Resources.Resolutions.ResourceErrorChecker(ResourceInstance.ImportReferences).BuildErrorMap();
			// Only resources with a non-empty error list are removed. Their keys are copied into a
			// list first, so the loop works over a fixed set while each resource is deleted and
			// then dropped from ImportReferences.
			foreach (var rref in errorMap.Where(e => e.Value.IsNotEmpty()).Select(e => e.Key).ToList())
			{
				_resourceRepository.Delete(rref.ResourceForWrite);
				RemoveImportReference(rref);
			}
		}

		private void RemoveImportReference(IResourceReference rref)
		{
			ResourceInstance.ImportReferences.Remove(rref);
		}
	}
}
