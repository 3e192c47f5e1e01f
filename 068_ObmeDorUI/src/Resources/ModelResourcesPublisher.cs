/*
 * Publishes a model by creating a published copy of it and published copies of its pipelines, the
 * pipeline definitions its common-output steps reference, and its data sources, roles and process
 * scripts, all created under the published model. Each source id is then mapped to its published
 * resource, so pointers inside the published sub-resources can be redirected to the published
 * copies. Data sources are re-parented, pipeline mappings are recorded, and finally the model and
 * every sub-resource are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Processing;
using Serilog;

namespace ObmeDor.UI.Resources
{
	[InstancePerDependency(As = new[] { typeof(IModelResourcesPublisher) })]
	public partial class ModelResourcesPublisher : IModelResourcesPublisher
	{
		private IResourceRepository _repository;
		private IResourceTagsProvider _tagsProvider;
		private IInsecureResourceService _insecureResourceService;

		public ModelResourcesPublisher(
			IResourceRepository repository,
			IResourceTagsProvider tagsProvider,
			IInsecureResourceService insecureResourceService
		)
		{
			_repository = repository;
			_tagsProvider = tagsProvider;
			_insecureResourceService = insecureResourceService;
		}

		public void Publish(ModelResources modelResources, ILogger logger)
		{
			PublishedModelResource publishedModel = PublishModelResource(modelResources, logger);
			// PublishSubResources is lazy, so ToList is what actually creates the pipelines.
			// Enumerating the result again would create them a second time.
			List<(Guid, Resource)> pipelines = PublishSubResources(modelResources.PipelineResources, publishedModel, logger)
				.ToList();
			PublishedModelResource item = publishedModel;
			// Wrapping the model as a (source id, published) pair puts it in idsMapping. Pointers
			// to the source model are then redirected to the published model, and data sources
			// parented by the source model get the published model as parent.
			IReadOnlyList<(Guid, Resource)> model = (item.SourceId, (Resource)item).ToEnumerable();
			// Templates are found from the source pipelines' steps, not from the published copies.
			List<(Guid, Resource)> templates = PublishCpdResources(modelResources.PipelineResources, publishedModel, logger)
				.ToList();
			List<(Guid, Resource)> dataSources = PublishSubResources(modelResources.DataSourceResources, publishedModel, logger)
				.ToList();
			List<(Guid, Resource)> roles = PublishSubResources(modelResources.ModelRoleResources, publishedModel, logger)
				.ToList();
			List<(Guid, Resource)> scripts = PublishSubResources(modelResources.ProcessScriptResources, publishedModel, logger)
				.ToList();
			logger.Debug("Updating resource references");
			// ToDictionary throws on a repeated source id, so templates must be deduplicated
			// before publishing.
			Dictionary<Guid, Resource> idsMapping = model
				.Concat(pipelines)
				.Concat(templates)
				.Concat(dataSources)
				.Concat(roles)
				.Concat(scripts)
				.ToDictionary(i => i.Item1, i => i.Item2);
			// This excludes the model itself, so RemapReferences only touches sub-resource
			// pointers.
			List<Resource> published = pipelines
				.Concat(templates)
				.Concat(dataSources)
				.Concat(roles)
				.Concat(scripts)
				.Select(r => r.Item2)
				.ToList();
			RemapReferences(published, idsMapping);
			logger.Debug("Re-parenting data source resources");
			ReparentDataSourceResources(dataSources, modelResources.DataSourceResources, idsMapping, publishedModel);
			publishedModel.Mappings = pipelines
				.Select(p => new PublishedPipelineMapping(p.Item1, p.Item2.Id))
				.ToList();
			((IEnumerable<Resource>)publishedModel.ToEnumerable())
				.Concat(published)
				.ForEach((Resource r) => _repository.SystemSave(r));
		}

		private static void RemapReferences(IEnumerable<Resource> publishedResources, IDictionary<Guid, Resource> idsMapping)
		{
			using (IEnumerator<IResourcePointer> enumerator = publishedResources.SelectMany((Resource p) => p.GetResourcePointers())
				.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IResourcePointer current = enumerator.Current;
					// Pointers whose id has no entry keep their target. For example, a pointer to
					// source pipeline P becomes a pointer to published P's id.
					idsMapping.Get(current.Id).Maybe().Do(delegate (Resource m)
					{
						current.RedirectToPersistedResource(m.Id);
					});
				}
			}
		}

		private static Maybe<ICommonOutputStepTemplateReferenceState> GetTemplateFromStep(IStepState step)
		{
			// Only the common-output step case supplies a function, which returns that step's
			// template reference.
			return step.MatchSpecific<Maybe<ICommonOutputStepTemplateReferenceState>>(
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				(CommonOutputStepState co) => co.CommonOutputTransformSettings.Template,
				null,
				null,
				null,
				null
			);
		}

		private static void ReparentDataSourceResources(
			IEnumerable<(Guid publishedId, Resource publishedResource)> publishedDataSourceResources,
			IReadOnlyList<DataSourceResource> dataSourceResources,
			IDictionary<Guid, Resource> idsMapping,
			PublishedModelResource modelResource
		)
		{
			publishedDataSourceResources.ForEach((publishedResource) =>
			{
				// Single throws unless exactly one source data source has this id. Each published
				// data source is keyed by its source's id.
				Guid key = ((Resource)dataSourceResources.Single(r => r.Id == publishedResource.publishedId))
					.Parent
					.Id;
				// A data source whose source parent is another published data source A goes under
				// published A. One under the source model resolves through the model's mapping
				// entry. Any other parent falls back to the published model.
				publishedResource.publishedResource.Parent = idsMapping.ContainsKey(key)
					? idsMapping[key]
					: modelResource;
			});
		}

		private PublishedModelResource PublishModelResource(ModelResources modelResource, ILogger logger)
		{
			PublishedModelResource published = PublishedModelResource.CreatePublishedResource(modelResource.ModelResource);
			LogResourcePublish(logger, modelResource.ModelResource);
			// The version timestamp is set before Create so the first stored form already carries
			// it.
			published.ModelVersionTimestamp = CalculateModelVersion(modelResource);
			_repository.Create((Resource)published);
			return published;
		}

		private IEnumerable<(Guid, Resource)> PublishSubResources<T>(IEnumerable<T> sourceResources, PublishedModelResource parent, ILogger logger)
			where T : Resource, IPublishableResource
		{
			foreach (T item in sourceResources)
			{
				LogResourcePublish(logger, (IResource)item);
				IPublishedResource createdResource = item.CreatePublishedResource(_tagsProvider);
				Resource publishedResource = GarmeFen.Core.Resources.ResourceExtensions.Resource((IResource)createdResource);
				// Every sub-resource starts under the published model; data sources are moved
				// later by ReparentDataSourceResources.
				publishedResource.Parent = parent;
				_repository.Create(publishedResource);
				CopyChildrenUnderPublishedResource(item.Id, publishedResource);
				// The key is the published resource's SourceId, which idsMapping and
				// ReparentDataSourceResources use to find the source.
				yield return (createdResource.SourceId, publishedResource);
			}
		}

		private void CopyChildrenUnderPublishedResource(Guid sourceId, Resource publishedResource)
		{
			// The source's own children (its stored file and other blobs, metadata) are copied with new ids under the
			// published copy, where SubResourceFile looks for them. Children that are published themselves (a data
			// source inside a data source) are left to PublishSubResources and re-parenting.
			foreach (Resource child in ((IContextualResourceService)_insecureResourceService).SearchChildResources(sourceId)
				.Where(c => c is not IPublishableResource)
				.ToList())
			{
				Resource copy = child.CloneAndReplaceGuid();
				copy.Parent = publishedResource;
				_repository.Create(copy);
			}
		}

		private IEnumerable<(Guid, Resource)> PublishCpdResources(
			IReadOnlyList<PipelineResource> pipelineResources,
			PublishedModelResource parent,
			ILogger logger
		)
		{
			// This collects template references from every step of every pipeline, keeps one per
			// resource id, and loads each definition for reading. For example, if two pipelines
			// both reference template T, T is published once, which keeps idsMapping's keys
			// unique.
			List<CommonPipelineDefinitionResource> templates = Enumerable.ToList(Enumerable.Select<ICommonOutputStepTemplateReferenceState, CommonPipelineDefinitionResource>(
				CollectionExtensions.DistinctBy<ICommonOutputStepTemplateReferenceState, Guid>(
					Maybe.Values<ICommonOutputStepTemplateReferenceState>(
						Enumerable.SelectMany<PipelineResource, Maybe<ICommonOutputStepTemplateReferenceState>>(
							pipelineResources,
							(PipelineResource p) => Enumerable.Select<IStepState, Maybe<ICommonOutputStepTemplateReferenceState>>(
								(IEnumerable<IStepState>)p.Data.Steps,
								GetTemplateFromStep
							)
						)
					),
					(ICommonOutputStepTemplateReferenceState s) => s.ResourceId
				),
				(ICommonOutputStepTemplateReferenceState s) => ContextualResourceService.GetForRead<CommonPipelineDefinitionResource>((IContextualResourceService)_insecureResourceService, s.ResourceId)
			));
			return PublishSubResources(templates, parent, logger);
		}

		private static DateTime CalculateModelVersion(ModelResources modelResources)
		{
			// The timestamp derives from the model and the Properties of each of its pipelines.
			return ModelVersionTimestampHelper.CalculateModelVersionTimestamp(
				modelResources.ModelResource,
				modelResources.PipelineResources.Select((PipelineResource pipeline) => ((Resource)pipeline).Properties)
			);
		}

		private static void LogResourcePublish(ILogger logger, IResource sourceResource)
		{
			logger.Debug("Publishing {ResourceType}: {ResourceName}", sourceResource.GetType().Name, sourceResource.Name.DefaultCultureValue);
		}
	}
}
