/*
 * Exposes the relationships of the injected pipeline as view models. These are the defined
 * relationships, semantic ones from the smart-relationship provider, cube relationship mappings,
 * condition settings, and relationships found by the detection fetcher. Most listings are deferred
 * LINQ queries over the pipeline. The class takes a write lock, while DetectRelationships declares
 * a read lock for itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Models.Relationship;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [ResourceController]
    [Lock(LockType.Write)]
    public class RelationshipController : Controller
    {
        /// <summary>
        /// The source of every list here; it is also handed to the mappings factory, the
        /// smart-relationship provider and the detection fetcher.
        /// </summary>
        private readonly IPipeline pipeline;
        private readonly RelationshipViewModelFactory relationshipViewModelFactory;
        private readonly RelationshipMappingsViewModelFactory relationshipMappingsViewModelFactory;
        private readonly RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory;
        private readonly ILogger logger;
        private readonly IDetectedRelationshipFetcher detectedRelationshipFetcher;
        private readonly SmartRelationshipsProvider smartRelationshipsProvider;

        public RelationshipController(
            IPipeline pipeline,
            RelationshipViewModelFactory relationshipViewModelFactory,
            RelationshipMappingsViewModelFactory relationshipMappingsViewModelFactory,
            RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory,
            ILogger logger,
            IDetectedRelationshipFetcher detectedRelationshipFetcher,
            SmartRelationshipsProvider smartRelationshipsProvider)
        {
            this.pipeline = pipeline;
            this.relationshipViewModelFactory = relationshipViewModelFactory;
            this.relationshipMappingsViewModelFactory = relationshipMappingsViewModelFactory;
            this.relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
            this.logger = logger;
            this.detectedRelationshipFetcher = detectedRelationshipFetcher;
            this.smartRelationshipsProvider = smartRelationshipsProvider;
        }

        /// <summary>
        ///  All defined relationships.
        /// </summary>
        public JsonNetResult<IEnumerable<IRelationshipViewModel>> Relationships()
        {
            // The three collections are joined in this order: all relationships, then
            // many-to-many, then reference. There is no de-duplication, so a relationship found in
            // more than one collection appears more than once.
            var relationships = this.pipeline.AllRelationships.Select(r => this.relationshipViewModelFactory.CreateRelationshipDetails(r));
            var manyToManyRelationships = this.pipeline.ManyToManyRelationships.Select(r => this.relationshipViewModelFactory.CreateRelationshipDetails(r));
            var referenceRelationships = this.pipeline.ReferenceRelationships.Select(r => this.relationshipViewModelFactory.CreateRelationshipDetails(r));

            return JsonNetResult.CreateForTypeScript(relationships.Concat(manyToManyRelationships).Concat(referenceRelationships));
        }

        public JsonNetResult<IEnumerable<ISemanticRelationshipViewModel>> SemanticRelationships()
        {
            var semanticRelationships = this.smartRelationshipsProvider.SmartRelationships(this.pipeline);
            // Passes the factory method as a method group; the query stays deferred until it is
            // serialized.
            var viewModels = semanticRelationships.Select(this.relationshipViewModelFactory.CreateRelationshipDetails);
            return JsonNetResult.CreateForTypeScript(viewModels);
        }

        public JsonNetResult<IRelationshipViewModel> Relationship(Guid relationshipId)
        {
            return JsonNetResult.CreateForTypeScript(this.relationshipViewModelFactory.CreateRelationshipDetails(relationshipId));
        }

        public JsonNetResult<IEnumerable<RelationshipMappingsViewModel>> AllMappings()
        {
            // Only CubeRelationships are covered, not the many-to-many or reference collections
            // used by Relationships.
            var relationshipIds = this.pipeline.CubeRelationships.Select(r => r.Id.Value);
            // NotNull drops relationships for which the factory returns null, so with three cube
            // relationships of which one yields null, two entries are returned.
            var mappings = relationshipIds.Select(relationshipId => this.relationshipMappingsViewModelFactory.CreateRelationshipMappingsViewModel(this.pipeline, relationshipId)).NotNull();
            return JsonNetResult.Create(mappings);
        }

        public JsonNetResult<RelationshipMappingsViewModel> Mappings(Guid relationshipId)
        {
            // The single-item variant does no filtering, so a null from the factory is returned as
            // it is.
            return JsonNetResult.Create(this.relationshipMappingsViewModelFactory.CreateRelationshipMappingsViewModel(this.pipeline, relationshipId));
        }

        public JsonNetResult<IEnumerable<RelationshipConditionSettingsViewModel>> AllConditionSettings()
        {
            // Unlike the mappings calls, no pipeline is passed; the factory supplies the whole
            // list.
            return JsonNetResult.Create(this.relationshipConditionSettingsViewModelFactory.CreateAllFlexibleRelationshipConditionViewModels());
        }

        public JsonNetResult<RelationshipConditionSettingsViewModel> ConditionSettings(Guid relationshipId)
        {
            return JsonNetResult.Create(this.relationshipConditionSettingsViewModelFactory.CreateFlexibleRelationshipConditionViewModel(relationshipId));
        }

        /// <summary>
        /// Declares a read lock for this action, whereas the class declares a write lock.
        /// </summary>
        [Lock(LockType.Read)]
        public async Task<JsonNetResult<IEnumerable<DetectedRelationshipViewModel>>> DetectRelationships(
            CancellationToken cancellationToken)
        {
            // The request's cancellation token and the logger are passed straight to the fetcher.
            var getRelationships = this.detectedRelationshipFetcher.GetRelationships(this.pipeline, this.logger, cancellationToken);
            // Materialized once, so the Any check and the Select below do not enumerate the
            // fetcher's result twice.
            List<IDetectedRelationship> detection = (await getRelationships).ToList();

            // Each detected relationship becomes a view model through the static factory; when
            // none are detected, an empty sequence is returned.
            var result = detection.Any()
                ? detection.Select(DetectedRelationshipsViewModelFactory.CreateViewModel)
                : Enumerable.Empty<DetectedRelationshipViewModel>();
            return JsonNetResult.CreateForTypeScript(result);
        }
    }
}
