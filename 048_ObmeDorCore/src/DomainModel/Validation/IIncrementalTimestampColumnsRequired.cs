/*
 * Tells whether a pipeline needs a timestamp column, and whether it needs a created time column.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IIncrementalTimestampColumnsRequired
{
    bool TimestampColumnRequired(
        IPipeline pipeline
    );

    bool CreatedTimeColumnRequired(
        IPipeline pipeline
    );
}
