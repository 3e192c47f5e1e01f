/*
 * Yields four rules for a loader that reads from another pipeline, always in the same order:
 * source pipeline exists, source schema is fresh, and no cyclic dependencies through pipelines or
 * through inherited scripts.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

public class FromPipelineLoaderRuleSet
{
    /// <summary>
    /// The factories are held only to pass them to the cyclic-dependency rules, which build the
    /// dependency nodes.
    /// </summary>
    private readonly IWarehouseOperationNodeFactory           _warehouseOperationNodeFactory;
    private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;

    public FromPipelineLoaderRuleSet(
        IWarehouseOperationNodeFactory warehouseOperationNodeFactory,
        IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
    {
        _warehouseOperationNodeFactory = warehouseOperationNodeFactory;
        _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
    }

    /// <summary>
    /// Takes the context as given; unlike the other loader rule sets it does not receive a
    /// parameter resolver.
    /// </summary>
    public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IFromPipelineLoader loader)
    {
        yield return new FromPipelineExistsValidationRule(validationContext, loader);
        yield return new FromPipelineLoaderSourceSchemaIsFreshValidationRule(validationContext, loader);
        yield return new LoaderHasNoCyclicDependenciesFromPipelinesValidationRule(validationContext, _warehouseOperationNodeFactory);
        yield return new LoaderHasNoCyclicDependenciesFromInheritedScriptsValidationRule(validationContext, _warehouseOperationNodeFactory, _warehouseOperationWithDependenciesFactory);
    }
}
