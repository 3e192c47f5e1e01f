/*
 * Applies a cube relationship state to a pipeline, given the column that serves as the date key.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.TabularConverters;

public interface ITabularRelationshipConverter
{
    void ConvertRelationship(
        IPipeline pipeline ,
        ICubeRelationshipState relationshipId,
        IColumn dateKeyColumn
    );
}
