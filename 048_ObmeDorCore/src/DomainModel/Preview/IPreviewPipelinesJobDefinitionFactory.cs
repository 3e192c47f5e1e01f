/*
 * Declares turning pipeline job groups and script jobs into parallel job definitions, each
 * carrying its dependencies and constraints; it takes one JobErrorBehavior for the definitions it
 * produces.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal interface IPreviewPipelinesJobDefinitionFactory
    {
        IEnumerable<IParallelJobDefinition> CreateJobDefinitions(
            IReadOnlyList<IPreviewPipelineJobGroup> previewPipelineJobGroups,
            IReadOnlyList<IProcessScriptJob<IDataScript>> processScriptJobs,
            JobErrorBehavior parallelErrorBehavior);
    }
}
