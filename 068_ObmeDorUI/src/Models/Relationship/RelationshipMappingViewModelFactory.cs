/*
 * Creates mapping view models, passing the foreign key schema as the local schema and the primary
 * key schema as the remote one; registered with Autofac as a single shared instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.UI.Models.Relationship
{
    [SingleInstance]
    public class RelationshipMappingViewModelFactory
    {
        public RelationshipMappingViewModel CreateRelationshipMappingViewModel(ICubeRelationshipMapping relationshipMapping, IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema)
        {
            return new RelationshipMappingViewModel(relationshipMapping, foreignKeySchema, primaryKeySchema);
        }
    }
}
