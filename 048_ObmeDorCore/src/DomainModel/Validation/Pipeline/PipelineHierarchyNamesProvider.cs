/*
 * Gives the sanitized hierarchy names of one pipeline by taking the identifier provider's results
 * and dropping the ids. The list is computed once, on the first GetHierarchyNames call, and then
 * reused, so a pipeline without dimension analytics yields a cached empty list.
 */
using ObmeDor.Core.DomainModel.Pipelines;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class PipelineHierarchyNamesProvider : IPipelineHierarchyNamesProvider
{
    private readonly IPipelineHierarchyIdentifiersProvider _pipelineHierarchyIdentifiersProvider;
    private readonly IPipeline _pipeline;
    private readonly Lazy<IReadOnlyList<string>>           _hierarchyNamesLazy;

    public PipelineHierarchyNamesProvider(IPipelineHierarchyIdentifiersProvider pipelineHierarchyIdentifiersProvider,
                                          IPipeline pipeline)
    {
        _pipelineHierarchyIdentifiersProvider = pipelineHierarchyIdentifiersProvider;
        _pipeline = pipeline;

        // Built lazily, so creating the provider does no work until the names are first requested.
        _hierarchyNamesLazy = new Lazy<IReadOnlyList<string>>(InnerGetHierarchyNames);
    }

    public IReadOnlyList<string> GetHierarchyNames()
    {
        return _hierarchyNamesLazy.Value;
    }

    private IReadOnlyList<string> InnerGetHierarchyNames()
    {
        return _pipelineHierarchyIdentifiersProvider.GetHierarchyIdentifiers(_pipeline).Select(hierarchy => hierarchy.Name).ToList();
    }
}
