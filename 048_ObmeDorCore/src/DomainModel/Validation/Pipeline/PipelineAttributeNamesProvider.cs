/*
 * Gives the names of a pipeline's attributes, taken from the injected identifier provider. The
 * list is built on the first GetAttributeNames call and the same list is returned afterwards, so
 * later changes to the pipeline are not reflected in this instance.
 */
using ObmeDor.Core.DomainModel.Pipelines;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class PipelineAttributeNamesProvider : IPipelineAttributeNamesProvider
{
    private readonly IPipelineAttributeIdentifiersProvider _pipelineAttributeIdentifiersProvider;
    private readonly IPipeline _pipeline;
    private readonly Lazy<IReadOnlyList<string>>      _attributeNamesLazy;

    public PipelineAttributeNamesProvider(IPipelineAttributeIdentifiersProvider pipelineAttributeIdentifiersProvider, IPipeline pipeline)
    {
        _pipelineAttributeIdentifiersProvider = pipelineAttributeIdentifiersProvider;
        _pipeline = pipeline;

        // Lazy's default mode runs the factory only once, even when several callers ask at the
        // same time.
        _attributeNamesLazy = new Lazy<IReadOnlyList<string>>(InnerGetAttributeNames);
    }

    public IReadOnlyList<string> GetAttributeNames()
    {
        return _attributeNamesLazy.Value;
    }

    private IReadOnlyList<string> InnerGetAttributeNames()
    {
        return _pipelineAttributeIdentifiersProvider.GetAttributeIdentifiers(_pipeline).Select(attributeIdentifier => attributeIdentifier.Name).ToList();
    }
}
