/*
 * Gathers a pipeline's indexes from two sources: the user indexes stored on the pipeline, and the
 * system indexes produced by every injected ISystemPipelineIndexes provider.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

public class PipelineIndexes : IPipelineIndexes
{
    private readonly IEnumerable<ISystemPipelineIndexes> _systemPipelineIndexes;

    public PipelineIndexes(IEnumerable<ISystemPipelineIndexes> systemPipelineIndexes)
    {
        _systemPipelineIndexes = systemPipelineIndexes;
    }
    
    public IReadOnlyList<IUserPipelineIndex> UserDefined(IPipeline pipeline)
    {
        return pipeline.UserIndexes;
    }

    /// <summary>
    /// Results are flattened in provider enumeration order and evaluated lazily, so each
    /// enumeration runs the providers again.
    /// </summary>
    public IEnumerable<ISystemPipelineIndex> SystemGenerated(IPipeline pipeline)
    {
        return _systemPipelineIndexes.SelectMany(s => s.Get(pipeline));
    }
}
