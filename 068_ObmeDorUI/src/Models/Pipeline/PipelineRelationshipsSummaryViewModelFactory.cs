/*
 * Lists the relationships that other pipelines declare, as summary view models for the current
 * pipeline. The factory walks every pipeline in the sub-resource properties except the current
 * one. It reads each one's pipeline-specific extended properties and emits one summary per
 * relationship found there. Each summary takes its name and primary-key side from the relationship
 * and its foreign-key id from the current pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Models.Pipeline
{
    public class PipelineRelationshipsSummaryViewModel : IRelationshipSummaryViewModel
    {
        private RelationshipInfo _relationshipInfo;
        private Guid _foreignKeyId;

        public PipelineRelationshipsSummaryViewModel(RelationshipInfo relationshipInfo, Guid foreignKeyPipelineId)
        {
            _relationshipInfo = relationshipInfo;
            _foreignKeyId = foreignKeyPipelineId;
        }

        public string Name
        {
            get { return _relationshipInfo.Name; }
        }

        public Guid PrimaryKeyId
        {
            get { return _relationshipInfo.PkPipelineId; }
        }

        public string PrimaryKeyName
        {
            get { return _relationshipInfo.PkPipelineName; }
        }

        /// <summary>
        /// Unlike the other members, this value is not read from the relationship; it is whatever
        /// id the factory passed in.
        /// </summary>
        public Guid ForeignKeyId
        {
            get { return _foreignKeyId; }
        }
    }

    public class PipelineRelationshipsSummaryViewModelFactory : IRelationshipsViewModelFactory
    {
        private IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;
        private PipelineResource _pipelineResource;

        public PipelineRelationshipsSummaryViewModelFactory(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            PipelineResource pipelineResource)
        {
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            _pipelineResource = pipelineResource;
        }

        public IEnumerable<IRelationshipSummaryViewModel> CreateRelationshipViewModels()
        {
            // Comparing resource Ids here keeps the current pipeline's own relationships out of
            // the result.
            return _modelSubResourcePropertiesProvider.Pipelines
                .Where(p => p.Id != _pipelineResource.Id)
                .SelectMany(CreateRelationshipViewModels);
        }

        private IEnumerable<IRelationshipSummaryViewModel> CreateRelationshipViewModels(
            ResourceProperties pipelineResourceProperties)
        {
            // The foreign key uses the pipeline's domain id from Data, while the exclusion above
            // compares resource ids.
            var pipelineId = _pipelineResource.Data.Id;

            return pipelineResourceProperties.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().Relationships
                .Select(r => new PipelineRelationshipsSummaryViewModel(r, pipelineId.Value));
        }
    }
}
