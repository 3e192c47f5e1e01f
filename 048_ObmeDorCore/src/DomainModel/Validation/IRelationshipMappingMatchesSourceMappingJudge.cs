/*
 * Decides whether a relationship's foreign key and primary key columns agree with a pipeline's
 * source column mapping.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IRelationshipMappingMatchesSourceMappingJudge
{
    bool MappingMatchesSourceMapping(
        IColumn foreignKeyColumn,
        IColumn primaryKeyColumn,
        ISourceColumnMapping sourceColumnMapping);
}
