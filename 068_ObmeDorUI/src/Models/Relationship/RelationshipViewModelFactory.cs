/*
 * Builds relationship detail view models for a single pipeline given at construction. Lookup by id
 * searches the pipeline's regular relationships, then its many-to-many relationships, then its
 * reference relationships, and throws ArgumentException when none holds the id. Cube and flexible
 * relationships are given the pipeline, the primary key updater and both conversion updaters.
 * Many-to-many relationships receive the many-to-many updater, and reference relationships need
 * only the relationship itself. Smart relationships map to semantic view models built from their
 * caption, description and dimension pipeline.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Commands.Pipeline;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using System.Runtime.CompilerServices;
using ObmeDor.Core.Cube;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Models.Relationship
{
    public class RelationshipViewModelFactory
    {
        private readonly IPipeline _pipeline;
        private readonly IRelationshipPrimaryKeyIdUpdater _relationshipPrimaryKeyIdUpdater;
        private readonly IConvertToFlexibleRelationshipUpdater _convertToFlexibleRelationshipUpdater;
        private readonly IConvertToCubeRelationshipUpdater _convertToCubeRelationshipUpdater;
        private readonly IManyToManyPipelineUpdater _manyToManyPipelineUpdater;

        public RelationshipViewModelFactory(
            IPipeline pipeline,
            IRelationshipPrimaryKeyIdUpdater relationshipPrimaryKeyIdUpdater,
            IConvertToFlexibleRelationshipUpdater convertToFlexibleRelationshipUpdater,
            IConvertToCubeRelationshipUpdater convertToCubeRelationshipUpdater,
            IManyToManyPipelineUpdater manyToManyPipelineUpdater)
        {
            _pipeline = pipeline;
            _relationshipPrimaryKeyIdUpdater = relationshipPrimaryKeyIdUpdater;
            _convertToFlexibleRelationshipUpdater = convertToFlexibleRelationshipUpdater;
            _convertToCubeRelationshipUpdater = convertToCubeRelationshipUpdater;
            _manyToManyPipelineUpdater = manyToManyPipelineUpdater;
        }

        public IRelationshipViewModel CreateRelationshipDetails(Guid relationshipId)
        {
            // The null-coalescing chain stops at the first kind of relationship that holds the id.
            // If a regular and a reference relationship shared an id, the regular one would be
            // returned and the reference list would never be searched.
            return 
                ResolveNormalRelationshipViewModel(relationshipId) ??
                ResolveManyToManyRelationshipViewModel(relationshipId) ??
                ResolveReferenceRelationshipViewModel(relationshipId) ??
                throw new ArgumentException("Relationship with the given ID was not found", nameof(relationshipId));
        }

        public IRelationshipViewModel CreateRelationshipDetails(IRelationship relationship)
        {
            // Match chooses the cube or the flexible view model by the relationship's case. Both
            // receive the same pipeline and updaters.
            return relationship.Match<IRelationshipViewModel>(
                cube => new CubeRelationshipViewModel(cube, _pipeline, _relationshipPrimaryKeyIdUpdater, _convertToFlexibleRelationshipUpdater, _convertToCubeRelationshipUpdater),
                flexible => new FlexibleRelationshipViewModel(flexible, _pipeline, _relationshipPrimaryKeyIdUpdater, _convertToFlexibleRelationshipUpdater, _convertToCubeRelationshipUpdater));
        }

        public IRelationshipViewModel CreateRelationshipDetails(IManyToManyRelationship manyToMany)
        {
            // Only the many-to-many updater is passed here; the primary key and conversion
            // updaters are not used for this kind.
            return new ManyToManyRelationshipViewModel(manyToMany, _pipeline, _manyToManyPipelineUpdater);
        }

        public IRelationshipViewModel CreateRelationshipDetails(IReferenceRelationship reference)
        {
            return new ReferenceRelationshipViewModel(reference);
        }

        public ISemanticRelationshipViewModel CreateRelationshipDetails(ISmartRelationship smartRelationship)
        {
            // Each case calls the private static overload selected by the lambda parameter's type,
            // SmartRegularRelationship or SmartReferenceRelationship.
            return smartRelationship.Match<ISemanticRelationshipViewModel>(
                regular => CreateRelationshipDetails(regular),
                reference => CreateRelationshipDetails(reference));
        }

        private IRelationshipViewModel ResolveNormalRelationshipViewModel(Guid relationshipId)
        {
            // Each relationship id is cast to Guid for the comparison. FirstOrDefault yields null
            // when nothing matches, which lets the chain in CreateRelationshipDetails go on to the
            // next kind.
            IRelationship relationship = _pipeline.AllRelationships.FirstOrDefault(r => (Guid)r.Id == relationshipId);
            if (relationship is null) { return null; }
            return CreateRelationshipDetails(relationship);
        }
        
        private IRelationshipViewModel ResolveManyToManyRelationshipViewModel(Guid relationshipId)
        {
            // Same search as for regular relationships, but over the pipeline's many-to-many
            // collection.
            IManyToManyRelationship relationship = _pipeline.ManyToManyRelationships.FirstOrDefault(r => (Guid)r.Id == relationshipId);
            if (relationship is null) { return null; }
            return CreateRelationshipDetails(relationship);
        }
        
        private IRelationshipViewModel ResolveReferenceRelationshipViewModel(Guid relationshipId)
        {
            // This is the last search in the chain; a null here leads to the ArgumentException.
            IReferenceRelationship relationship = _pipeline.ReferenceRelationships.FirstOrDefault(r => (Guid)r.Id == relationshipId);
            if (relationship is null) { return null; }
            return CreateRelationshipDetails(relationship);
        }
        
        private static SmartRegularRelationshipViewModel CreateRelationshipDetails(SmartRegularRelationship regular)
        {
            return new SmartRegularRelationshipViewModel(
                regular.Caption?.DefaultValue ?? regular.CubeDimensionName.Value,
                regular.Description?.DefaultValue,
                IsActive: true,
                InactiveReason: null,
                ((IHasDomainId)regular.DimensionPipeline).Id.ToString(),
                regular.DimensionPipeline.Name.Display.Value);
        }
        
        /// <summary>
        /// Has the same shape as the regular case, but the id and name come from the referenced
        /// dimension pipeline. It is also always active.
        /// </summary>
        private static SmartReferenceRelationshipViewModel CreateRelationshipDetails(SmartReferenceRelationship reference)
        {
            return new SmartReferenceRelationshipViewModel(
                reference.Caption?.DefaultValue ?? reference.CubeDimensionName.Value,
                reference.Description?.DefaultValue,
                IsActive: true,
                InactiveReason: null,
                ((IHasDomainId)reference.ReferencedDimensionPipeline).Id.ToString(),
                reference.ReferencedDimensionPipeline.Name.Display.Value);
        }
    }
}
