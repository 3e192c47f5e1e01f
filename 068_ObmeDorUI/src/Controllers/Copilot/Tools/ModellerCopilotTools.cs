/*
 * Exposes model-inspection tools to a copilot: CreateScopedTools loads one model resource for read
 * and binds a ScopedTools instance to it, whose CopilotTool methods list models across all
 * organizations and return pipeline configurations. GetPipelines resolves the requested pipeline
 * ids, or every pipeline in the model, and maps each through GetPipeline, which fills only the
 * sections its flags request. Every lookup rebuilds the read-only model from the bound resource
 * through the model factory.
 */
using Autofac.AttributeExtensions;
using ObmeDor.UI.Copilot.PipelineSummary;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Collections;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Utilities;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Primitives;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using ObmeDor.UI.Helper;
using IPipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

[InstancePerDependency(As = [typeof(IModellerCopilotTools)])]
public class ModellerCopilotTools(IUserResourceService resourceService, IInsecureResourceService insecureResourceService,
		IResourceRepository resourceRepository, IReadOnlyModelFactory modelFactory, IPipelineConverter pipelineConverter, IPersistenceManager persistenceManager, IPipelineTableSchemaConverter tableSchemaConverter)
	: IModellerCopilotTools
{
	public ScopedTools CreateScopedTools(Guid modelId)
	{
		// The cast requires the id to name a ModelResource; any other resource type throws
		// InvalidCastException.
		var modelResource = (ModelResource)resourceService.GetResourceForRead(modelId);
		// This repository resolves resources relative to the bound model; ScopedTools uses it to
		// map pipeline ids to PipelineResource entries.
		var repository = new Resources.Repository.Repository(resourceRepository, new ModelResourceModelResourceProvider(modelResource), insecureResourceService);
		return new ScopedTools(modelResource, resourceService, repository, modelFactory, pipelineConverter, persistenceManager, tableSchemaConverter);
	}

	public class ScopedTools(ModelResource modelResource, IUserResourceService resourceService, IResourceResolver resourceResolver, IReadOnlyModelFactory modelFactory, IPipelineConverter pipelineConverter, IPersistenceManager persistenceManager, IPipelineTableSchemaConverter tableSchemaConverter) : IToolSource
	{
		[CopilotTool("Get the lists of models available")]
		public List<CModelSummary> GetModelList()
		{
			// Searches every organization for model resources and flattens them into one list; an
			// organization without models adds nothing.
			return
				persistenceManager.AllOrganizations
					.SelectMany(ModelResourcesInOrg)
					.Select(r => new CModelSummary { Name = r.Name.Value, ResourceId = r.Id, Description = r.Description.Value })
					.ToList()
					;
		}

		[CopilotTool("""
					 Get model pipeline configuration settings.

					 pipelineIdList is an array of all pipelines to be returned. To include a single pipeline, use an array with a single ID. To include all pipelines in a model, use an empty array.

					 The flags must be used to toggle which parts of the pipeline configuration are included in the response:
					 includeDescription - Includes the text description/documentation of a pipeline.
					 includeSteps - Includes the steps/transformation of a pipeline. Any calculation and lookups of the steps are also included.
					 includeRelationships - Include the relationships of a pipeline.
					 includeDependencies - Include the pipelines a pipeline uses and is used by (processing dependencies).
					 includeOutputColumns - Include the output columns of a pipeline.
					 includeSemanticLayer - Include the semantic layer configuration of a pipeline. Note: To include column semantic layer configuration, both includeOutputColumns and this flag must be true.
					 includeWarehouse - Include the global warehouse configuration of a pipeline (key columns, materialization, incremental settings, etc.).
					 """)]
		public async Task<CPipeline[]> GetPipelines(Guid[] pipelineIdList, bool includeDescription = false,
			bool includeSteps = false, bool includeRelationships = false, bool includeDependencies = false,
			bool includeOutputColumns = false, bool includeSemanticLayer = false, bool includeWarehouse = false)
		{
			// Yields once so the remaining work runs as a continuation rather than inside the
			// caller's synchronous call.
			await Task.Yield();
			// An empty id array yields nothing, so NullIfEmpty turns it into null and all model
			// pipelines are used; an unknown id in a non-empty array throws
			// InvalidToolUsageException.
			var pipelines =
				pipelineIdList.Select(LoadPipeline).NullIfEmpty()
				?? LoadModelFromScope().AllPipelines
				;
			return pipelines.Select(pipeline => GetPipeline(includeDescription, includeSteps, includeRelationships, includeDependencies, includeOutputColumns, includeSemanticLayer, includeWarehouse, pipeline)).ToArray();
		}

		private CPipeline GetPipeline(bool includeDescription, bool includeSteps,
			bool includeRelationships, bool includeDependencies, bool includeOutputColumns, bool includeSemanticLayer, bool includeWarehouseConfig,
			IPipeline pipeline)
		{
			var state = pipelineConverter.ToSerializationModel(pipeline.State);
			// The cast requires Schema to be a PipelineTableSchema; the converted schema is set
			// onto the state used for steps and output columns.
			state.Schema = tableSchemaConverter.ToSerializationModel((PipelineTableSchema)pipeline.Schema);

			var description = includeDescription ? pipeline.Description.Value : null;

			var steps = includeSteps ? state.Steps.SerializedSteps() : null;

			var relationships = includeRelationships ? RelationshipSerializer.SerializedRelationships(pipeline.State) : null;

			var dependencies = includeDependencies ? LoadPipelineDependencies(pipeline) : null;
			var analytics = includeSemanticLayer ? PipelineAnalyticsSerializer.SerializedPipelineAnalytics(pipeline.State) : null;

			// Semantic-layer column details appear only when includeOutputColumns and
			// includeSemanticLayer are both true.
			var outputColumns = includeOutputColumns ? state.SerializedOutputColumns(includeSemanticLayer) : null;

			var warehouseConfig = includeWarehouseConfig ? PipelineWarehouseSerializer.SerializedWarehouseSettings(pipeline.State) : null;

			// The second id comes from the pipeline's matching PipelineResource, and an absent
			// resource id becomes Guid.Empty.
			return new CPipeline(pipeline.Id.Value, resourceResolver.Resolve<PipelineResource>(pipeline.Id).Id.GetValueOrDefault(),
				pipeline.Name.Display.Value, description, steps, relationships, dependencies, analytics,
				outputColumns, warehouseConfig);
		}

		/// <summary>
		/// Uses lists the pipelines this one depends on; UsedBy scans every pipeline in a freshly
		/// built model for a dependency on this id, so if B and C both depend on A, A's UsedBy is
		/// [B, C] in model order.
		/// </summary>
		private PipelineReferences LoadPipelineDependencies(IPipeline pipeline)
		{
			var model = LoadModelFromScope();
			var usedIds = pipeline.CategorizedDependencies.Select(r => r.Pipeline.Id.Value).ToArray();
			var usedByIds = model.AllPipelines
				.Where(p => p.CategorizedDependencies.Select(d => d.Pipeline.Id).Contains(pipeline.Id))
				.Select(p => p.Id.Value).ToArray()
				;
			return new PipelineReferences { Uses = usedIds, UsedBy = usedByIds };
		}

		private IReadOnlyModel LoadModelFromScope()
		{
			// Each call builds a new model, so GetPipelines with three ids and dependencies on
			// builds it three times for loading plus once per pipeline for dependencies.
			return modelFactory.Create(modelResource);
		}

		private IPipeline LoadPipeline(Guid pipelineId)
		{
			// SingleOrDefault throws InvalidOperationException if two pipelines share the id, and
			// no match becomes InvalidToolUsageException.
			var pipelineState =
				LoadModelFromScope().AllPipelines.SingleOrDefault(p =>
					p.Id.Value == pipelineId)
				?? throw new InvalidToolUsageException("Pipeline resource not found");
			return pipelineState;
		}

		private IEnumerable<ResourceProperties> ModelResourcesInOrg(Organization o)
		{
			return resourceService.SearchAllResourceProperties(o.TypedId,
				new ResourceTypeFilter([typeof(ModelResource)]));
		}
	}
}
