/*
 * Supplies the two rules for a loader fed by another pipeline. One checks that the source pipeline
 * exists, and one checks for cyclic dependencies between pipelines; the cycle rule is built from
 * the stored node factory rather than from the loader.
 */
using System.Collections.Generic;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromPipelineLoaderSourceRuleSet : IFromPipelineLoaderSourceRuleSet
{
    private IWarehouseOperationNodeFactory _warehouseOperationNodeFactory;

    public FromPipelineLoaderSourceRuleSet(IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
    {
        _warehouseOperationNodeFactory = warehouseOperationNodeFactory;
    }

    public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IFromPipelineLoader loader)
    {
        yield return new FromPipelineExistsValidationRule(validationContext, loader);
        yield return new LoaderHasNoCyclicDependenciesFromPipelinesValidationRule(validationContext, _warehouseOperationNodeFactory);
    }
}
