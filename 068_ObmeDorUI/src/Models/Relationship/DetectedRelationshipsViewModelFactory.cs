/*
 * Converts detected relationships between the domain model and the view model in both directions.
 * The static path builds a view model from a detected relationship and its mappings, and it drops
 * every mapping that is not column-to-column. The instance path looks up both pipelines by id
 * through the pipeline provider. It then rebuilds the domain object from the view model's name,
 * origin, score and mappings.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Serialization.Converters.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.UI.Helper;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models.Relationship
{
    public class DetectedRelationshipsViewModelFactory
    {
        private readonly IPipelineProvider _pipelineProvider;

        public DetectedRelationshipsViewModelFactory(IPipelineProvider pipelineProvider)
        {
            _pipelineProvider = pipelineProvider;
        }
        
        /// <summary>
        /// Pipeline ids are cast to Guid, and names are taken in their default culture value.
        /// </summary>
        public static DetectedRelationshipViewModel CreateViewModel(IDetectedRelationship detectedRelationship)
        {
            return new DetectedRelationshipViewModel(
                detectedRelationship.Name,
                (Guid)detectedRelationship.PrimaryKey.Id,
                detectedRelationship.PrimaryKey.Name.Display.DefaultCultureValue,
                (Guid)detectedRelationship.ForeignKey.Id,
                detectedRelationship.ForeignKey.Name.Display.DefaultCultureValue,
                detectedRelationship.DetectionOrigin,
                detectedRelationship.DetectionScore,
                detectedRelationship.Mappings.Select(CreateViewModel).NotNull().ToList());
        }

        private static CandidateColumnsViewModel CreateViewModel(IDetectedRelationshipMapping mapping)
        {
            // Each side is matched over its column, literal or parameter case. Only the column
            // case yields a reference, and both other cases give null.
            ILocalColumnReference foreignKeyColumn = mapping.ForeignKey.Match(column => column.Column, literal => null, parameter => null);
            IColumnReferenceState primaryKeyColumn = mapping.PrimaryKey.Match(column => column.Column, literal => null, parameter => null);

            if (foreignKeyColumn is not null && primaryKeyColumn is not null)
            {
                return new CandidateColumnsViewModel(
                    new LocalColumnReferenceViewModel(foreignKeyColumn.ColumnId, foreignKeyColumn.Name, foreignKeyColumn.DatabaseName),
                    new ColumnReferenceStateViewModel(primaryKeyColumn.ColumnId, primaryKeyColumn.Name, primaryKeyColumn.DatabaseName));
            }

            // Reached when either side is a literal or a parameter; a half-column mapping has no
            // view model.
            return null;
        }

        /// <summary>
        /// The foreign key pipeline is passed first and the primary key pipeline second. Both are
        /// found by id via FindPipelineById and then Resolve.
        /// </summary>
        public IDetectedRelationship CreateDomainModel(DetectedRelationshipViewModel detectedRelationshipViewModel) =>
            new DetectedRelationship(
                _pipelineProvider.FindPipelineById(new DomainObjectId(detectedRelationshipViewModel.ForeignKeyId)).Resolve(),
                _pipelineProvider.FindPipelineById(new DomainObjectId(detectedRelationshipViewModel.PrimaryKeyId)).Resolve(),
                detectedRelationshipViewModel.DetectionOrigin,
                detectedRelationshipViewModel.DetectionScore,
                detectedRelationshipViewModel.Name,
                detectedRelationshipViewModel.Mappings.Select(m => m.ToDomainModel()).ToList());
    }
}
