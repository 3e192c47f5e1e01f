/*
 * Factory that creates a schema refresh job for the pipelines with the given ids.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Jobs
{
    public interface IRefreshSchemaJobFactory
    {
        RefreshSchemaJob CreateRefreshSchemaJob(IReadOnlyList<DomainObjectId> pipelineIds);
    }
}
