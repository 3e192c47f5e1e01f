/*
 * Creates a pipeline from a data source asynchronously. The injected resource is saved or created
 * through the repository, then the generator builds the pipeline for NewPipelineResourceId and
 * DataSourceId, and its task is returned to the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
[PersistsChanges]
public class CreateSqlPipelineCommand : IAsyncCommand
{
    private readonly Resource _resource;
    private readonly FromSourceQueryPipelineGenerator _fromSourceQueryPipelineGenerator;
    private readonly IResourceRepository _resourceRepository;

    public CreateSqlPipelineCommand(Resource resource, FromSourceQueryPipelineGenerator fromSourceQueryPipelineGenerator, IResourceRepository resourceRepository)
    {
        _resource = resource;
        _fromSourceQueryPipelineGenerator = fromSourceQueryPipelineGenerator;
        _resourceRepository = resourceRepository;
    }

    public Guid NewPipelineResourceId { get; set; }

    public DomainObjectId DataSourceId { get; set; }

    public Task Execute()
    {
        // Saving runs synchronously before generation starts, and neither call is wrapped in a
        // validation runner.
        _resourceRepository.SaveOrCreate(_resource);
        // CancellationToken.None means generation cannot be cancelled through this command.
        return _fromSourceQueryPipelineGenerator.GeneratePipeline(NewPipelineResourceId, DataSourceId, CancellationToken.None);
    }
}
