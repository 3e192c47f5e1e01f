using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// Collects what goes with the given pipelines. The pipelines themselves are not their own
/// dependents, so they are left out of the returned pipeline list.
/// </summary>
[InstancePerDependency]
public class PipelineDependentsForDeletionProvider : DependentObjectsForDeletionProvider, IPipelineDependentsForDeletionProvider
{
    public PipelineDependentsForDeletionProvider(IReadOnlyModel model)
        : base(model)
    {
    }

    public IDependentObjectsForDeletion GetDependentsForDeletion(IEnumerable<DomainObjectId> pipelineIds) => GetAllDependentsForDeletion(pipelineIds);

    protected override IEnumerable<IPipeline> FilterOutDeletedPipelines(IEnumerable<IPipeline> dependentPipelines, IReadOnlyList<DomainObjectId> initialPipelineIds)
        => dependentPipelines.Where(p => !initialPipelineIds.Contains(p.Id));
}
