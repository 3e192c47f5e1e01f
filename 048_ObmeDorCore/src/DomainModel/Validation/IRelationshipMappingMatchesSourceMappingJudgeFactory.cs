/*
 * Creates a mapping judge for one relationship from the table schemas of its foreign key and
 * primary key pipelines.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IRelationshipMappingMatchesSourceMappingJudgeFactory
{
    IRelationshipMappingMatchesSourceMappingJudge Create(
        IPipelineTableSchema foreignKeyPipelineSchema,
        IPipelineTableSchema primaryKeyPipelineSchema
    );
}
