/*
 * Exposes a pipeline's domain state as a sub-resource of a model. It keeps its Name and
 * Description in step with the pipeline data and reports the resources the pipeline points to. It
 * also emits saved and deleted client events tagged with the owning model's id. On persist, the
 * nested handler first reconciles the names, then hydrates a pipeline inside a child scope bound
 * to this resource and the system user. It then refreshes the extended properties from that
 * pipeline and stores the pipeline's schema in the data.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.CalculationTemplates;
using ObmeDor.CalculationTemplates.Metadata;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Resources
{
	[ResourceTypeInfo(typeof(PipelineResourceTypeInfo))]
	public class PipelineResource
		: ModelSubResourceBase<IPipelineState>, ISendCustomEvents, IPipelineResource
	{
		/// <summary>
		/// Built once per instance by the constructor from directly constructed collaborators
		/// rather than from the container, then reused by every GetResourcePointers call.
		/// </summary>
		private readonly PipelineResourcePointersProvider _resourcePointersProvider;

		/// <summary>
		/// Domain name and description as recorded at the last load or sync;
		/// SynchronizeNameAndDescription compares against these to tell which side changed.
		/// </summary>
		private string _lastSynchronizedDomainName;
		private string _lastSynchronizedDomainDescription;

		public PipelineResource()
		{
			_resourcePointersProvider = CreatePipelineResourcePointersProvider();
			// A new resource starts with empty pipeline extended properties, which HandlePersist
			// later reads back by type and fills.
			Properties.ExtendedProperties.Value = new PipelineResourceProperties();
		}

		/// <summary>
		/// Wires the step schema builder and the calculation template deserialization chain by
		/// hand; the step and loader providers feed the pipeline-level provider.
		/// </summary>
		private PipelineResourcePointersProvider CreatePipelineResourcePointersProvider()
		{
			var schemaBuilder = new StepSchemaBuilder(new SchemaTransformsBuilder(new RestSchemaProvider(),
				new CalculationSchemaColumnGenerator()), new StepTransformSettings());
			var calculationTemplates = new ObmeDor.CalculationTemplates.CalculationTemplates(new CalculationTemplateMetadataModelDeserializer(new MCalculationTemplateMetadataModelDeserializer(),
				new CalculationTemplateMetadataModelFactory(new CalculationTemplateResourceValidator(new CalculationTemplateTextProvider()))));
			var loaderDependenciesProvider = new LoaderDependenciesProvider();
			var pipelineDependentPipelineResourcePointersProvider = new PipelineDependentPipelineResourcePointersProvider(new StepResourcePointersProvider(schemaBuilder, calculationTemplates), loaderDependenciesProvider);
			return new PipelineResourcePointersProvider(pipelineDependentPipelineResourcePointersProvider);
		}

		protected override void OnDeserializeJson()
		{
			_lastSynchronizedDomainName = Data.Name.Display?.DefaultCultureValue;
			_lastSynchronizedDomainDescription = Data.Description?.DefaultCultureValue;
		}

		/// <summary>
		/// Two-way sync keyed on the last recorded value: if the domain name differs from it, the
		/// domain changed and overwrites the resource's Name; otherwise the resource's Name is
		/// pushed into the domain. E.g. recorded "A", domain "B": Name becomes "B". Recorded "A",
		/// domain "A", Name "C": domain becomes "C". Recording afterwards makes the next call see
		/// both sides equal.
		/// </summary>
		private void SynchronizeNameAndDescription()
		{
			// Display may be null here, as in OnDeserializeJson.
			if (_lastSynchronizedDomainName != Data.Name.Display?.DefaultCultureValue)
				Name = Data.Name.Display;
			else
				Data.Name = Data.Name.CloneAndSet(Name);
			_lastSynchronizedDomainName = Data.Name.Display?.DefaultCultureValue;

			// Description follows the same rule; a null resource Description clears the domain
			// description through the null-conditional Clone.
			if (_lastSynchronizedDomainDescription != Data.Description?.DefaultCultureValue)
				Description = Data.Description;
			else
				Data.Description = Description?.Clone();
			_lastSynchronizedDomainDescription = Data.Description?.DefaultCultureValue;
		}

		/// <summary>
		/// Walks the ancestor chain for the owning model and throws ModelResourceNotFoundException
		/// when there is none, so both client events require a model ancestor.
		/// </summary>
		private ResourceProperties ModelResource =>
			Properties.FindResourcePropertiesInAncestors<ModelResource>()
				.Or(() => throw new ModelResourceNotFoundException());

		protected override IJsonDataSerializer<IPipelineState> JsonDataSerializer => PipelineJsonDataSerializer.Instance;

		protected override object CreateNewExtendedResourceProperties() => new PipelineResourceProperties();

		[InstancePerDependency(As = new[] { typeof(IResourcePersistHandler<PipelineResource>) })]
		public class PipelineResourcePersistHandler : IResourcePersistHandler<PipelineResource>
		{

			private readonly ILifetimeScope _parentScope;
			private readonly IPipelineDependenciesProvider _pipelineDependenciesProvider;
			private readonly ICommonOutputStepProvider _commonOutputStepProvider;
			private readonly IPipelineHydrater _pipelineHydrater;
			private readonly ILogger _logger;

			public PipelineResourcePersistHandler(
				ILifetimeScope parentScope, 
				IPipelineDependenciesProvider pipelineDependenciesProvider, 
				ICommonOutputStepProvider commonOutputStepProvider,
				IPipelineHydrater pipelineHydrater,
				ILogger logger)
			{
				_parentScope = parentScope;
				_pipelineDependenciesProvider = pipelineDependenciesProvider;
				_commonOutputStepProvider = commonOutputStepProvider;
				_pipelineHydrater = pipelineHydrater;
				_logger = logger;
			}

			public void HandlePersist(PipelineResource resource)
			{
				// Runs first so that the pipeline hydrated from Data carries the reconciled name
				// and description.
				resource.SynchronizeNameAndDescription();

				// The child scope lets the resolved factories see this resource and act as the
				// system user; disposal at method exit releases them.
				using var lifetimeScope = _parentScope.BeginLifetimeScope(b =>
				{
					b.RegisterInstance(resource).As<Resource>();
					b.RegisterInstance(InternalUsers.SystemUser).As<User>();
				});

				var loaderHasCustomSourceFiltersJudge = lifetimeScope.Resolve<ILoaderHasCustomSourceFiltersJudge>();
				var pipelineReferenceFactory = lifetimeScope.Resolve<IPipelineReferenceFactory>();
				var dataSourceReferenceFactory = lifetimeScope.Resolve<IDataSourceReferenceFactory>();
				var processScriptReferenceFactory = lifetimeScope.Resolve<IMutableProcessScriptReferenceFactory>();
				var commonOutputStepTemplateFactory = lifetimeScope.Resolve<ICommonOutputStepTemplateReferenceHydrater>();
				var optimizeForWarehouseReportingProvider = lifetimeScope.Resolve<IOptimizeForWarehouseReportingProvider>();

				var pipeline = _pipelineHydrater.Hydrate(resource.Data, pipelineReferenceFactory,
				                                         dataSourceReferenceFactory, processScriptReferenceFactory,
				                                         commonOutputStepTemplateFactory, optimizeForWarehouseReportingProvider);
				resource.Properties.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().UpdateFromData(pipeline, _pipelineDependenciesProvider, loaderHasCustomSourceFiltersJudge, pipelineReferenceFactory, _commonOutputStepProvider, _logger, commonOutputStepTemplateFactory);
				// Must follow hydration, because the schema is read from the built pipeline, not
				// from the raw data.
				StoreEndSchema(resource, pipeline);
			}

			private static void StoreEndSchema(PipelineResource resource, IPipeline pipeline)
			{
				var schema = pipeline.Schema;
				resource.Data.ForSerializationOnlySchema = schema;
			}
		}

		public override IEnumerable<IResourcePointer> GetResourcePointers() => _resourcePointersProvider.GetAllReferences(Data);

		public override IPublishedResource CreatePublishedResource(IResourceTagsProvider tagsProvider) => 
			PublishedPipelineResource.CreatePublishedResource(this, tagsProvider);

		/// <summary>
		/// Carries this resource's id, the pipeline's domain id and the owning model's id, resolved
		/// on each call.
		/// </summary>
		public IClientEvent SavedEvent() => new PipelineSavedEvent(Id, Data.Id, ModelResource.Id);

		public IClientEvent DeletedEvent() => new PipelineDeletedEvent(Id, Data.Id, ModelResource.Id);

		IPipelineState IModellerResource<IPipelineState>.Data => Data;
		ResourceProperties IModellerResource<IPipelineState>.Properties => Properties;
	}
}
