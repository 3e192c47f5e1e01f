/*
 * Exposes a pipeline resource over GraphQL through two kinds of fields. Cheap fields are read from
 * the resource and its ancestry. Costly fields need a hydrated IPipeline, and they share one
 * cached data loader per pipeline id. That loader finds the owning model, builds a model scope and
 * a child scope that holds the pipeline, and resolves IPipeline from it. Every scope it creates is
 * collected and disposed when the graph type is disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GraphQL;
using GraphQL.DataLoader;
using GraphQL.Types;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources;
using Pelvazo.Serialization;
using Pelvazo.Threading.Tasks;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Helper;
using ResourceHelper = ObmeDor.UI.Helper.ResourceHelper;
using ObmeDor.UI.Modules;

namespace ObmeDor.UI.Controllers.GraphQL.Pipeline
{
    public class PipelineGraphType : ObjectGraphType<PipelineResource>, IDisposable
    {
        private readonly IDataLoaderContextAccessor _accessor;
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IInsecureResourceService _insecureResourceRepository;
        private readonly IResourceAncestryService _resourceAncestryService;

        /// <summary>
        /// The bag is concurrent because loader factories may be called from resolvers running in
        /// parallel. It only grows, and it is emptied of its work in Dispose.
        /// </summary>
        private readonly ConcurrentBag<ILifetimeScope> _scopesToCleanup = new ConcurrentBag<ILifetimeScope>();

        public PipelineGraphType(IDataLoaderContextAccessor accessor, ILifetimeScope lifetimeScope,
            IInsecureResourceService insecureResourceRepository,
            IResourceAncestryService resourceAncestryService)
        {
            this.AddResourceInterface();
            Name = "Pipeline";
            Description = "Pipeline fields";
            _accessor = accessor;
            _lifetimeScope = lifetimeScope;
            _insecureResourceRepository = insecureResourceRepository;
            _resourceAncestryService = resourceAncestryService;

            // EnforceUniqueness, Keys and Columns all await the same hydrated pipeline, so asking
            // for several of them on one pipeline builds the scopes once.
            Field<BooleanGraphType, bool>("default")
                .Name("EnforceUniqueness")
                .ResolveAsync(context =>
                    HydratedPipeline(context.Source).Select(pipeline => pipeline.EnforceUniqueness.Value));
            
            Field<ListGraphType<StringGraphType>, IEnumerable<string>>("default")
                .Name("Keys")
                .ResolveAsync(context =>
                    HydratedPipeline(context.Source).Select(pipeline =>
                        pipeline.Keys.Select(k => k.Value)));
            
            Field<NonNullGraphType<ListGraphType<NonNullGraphType<ColumnGraphType>>>, IReadOnlyList<IColumn>>("default")
                .Name("Columns")
                .ResolveAsync(context => HydratedPipeline(context.Source).Select(pipeline => pipeline.Schema.Columns));

            // Properties and Model never hydrate the pipeline; they read the resource's own
            // properties and its ancestry.
            Field<PipelinePropertiesGraphType, (ResourceProperties, PipelineResourceProperties)>()
                .Name("Properties")
                .Resolve(context =>
                    (context.Source.Properties,
                        context.Source.Properties.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>()));

            Field<NonNullGraphType<ModelPropertiesGraphType>, (ResourceProperties, ModelResourceProperties)>()
                .Name("Model")
                .Resolve(context => ResolveModel(context));
        }

        /// <summary>
        /// Takes the first ancestry entry whose ResourceType is "ModelResource". Because the Model
        /// field is non-null, a missing model is reported by throwing
        /// ModelResourceNotFoundException instead of returning null.
        /// </summary>
        private (ResourceProperties, ModelResourceProperties) ResolveModel(IResolveFieldContext<PipelineResource> context)
        {
           var model = _resourceAncestryService
                .AncestryProperties(context.Source.Properties)
                .FirstOrDefault(p => p.ResourceType == "ModelResource");

            if (model == null)
            {
                throw new ModelResourceNotFoundException();
            }

            return (model, model.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>());
        }

        private Task<IPipeline> HydratedPipeline(PipelineResource pipeline)
        {
            // The key contains the pipeline id, so within one data loader context each pipeline is
            // hydrated once and later fields reuse the result. For example, Keys and Columns on
            // pipeline X both use the key "HydratePipeline-X".
            return _accessor.Context.GetOrAddLoader($"HydratePipeline-{pipeline.Id}", () =>
            {
                // Hydration needs the owning ModelResource; if no ancestor is one, the loader
                // fails with a plain Exception.
                var model = ResourceHelper.FindResourceInAncestors<ModelResource>(pipeline, _insecureResourceRepository)
                    .Or(() => throw new Exception());
                
                var modelScopeFactory = new ModelScopeFactory(_lifetimeScope);
                var modelScope = modelScopeFactory.Create(model);
                _scopesToCleanup.Add(modelScope);
                // The child scope adds this pipeline instance, registered as both PipelineResource
                // and Resource, plus PipelineModule, and IPipeline is then resolved from that
                // scope.
                var modelScopeResources = modelScope.BeginLifetimeScope(c =>
                {
                    c.RegisterInstance(pipeline)
                        .As<PipelineResource>()
                        .As<Resource>();
                    c.RegisterModule<PipelineModule>();
                });
                // The model scope and the child scope both stay open after this call, because the
                // returned IPipeline was resolved from them; they are disposed only in Dispose.
                _scopesToCleanup.Add(modelScopeResources);
                
                return Task.FromResult(modelScopeResources.Resolve<IPipeline>());
            }).LoadAsync().GetResultAsync();
        }

        public void Dispose()
        {
            _scopesToCleanup.ForEach(x => x.Dispose());
        }
    }
}
