/*
 * Finds dependency cycles that start from a loader by reusing the base pipeline cycle rule. This
 * class supplies only the error code and the root nodes. The roots hold no data scripts, only an
 * array of the loader's dependencies, which is copied each time RootNodes is read.
 */
using System;
using System.Linq;

using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

public class
    LoaderHasNoCyclicDependenciesFromPipelinesValidationRule : PipelineDependencyCycleValidationRule {
    public LoaderHasNoCyclicDependenciesFromPipelinesValidationRule(
        IValidationContext validationContext,
        IWarehouseOperationNodeFactory warehouseOperationNodeFactory) : base(validationContext,
                                                                             warehouseOperationNodeFactory) { }

    /// <summary>
    /// Overrides the base code so that cycles found from a loader are reported as loader dependency
    /// cycles.
    /// </summary>
    public override Enum Code => ValidationCode.LoaderDependencyCycle;

    protected override IWarehouseOperationNodes RootNodes => new WarehouseOperationNodes(
                                                                 System.Array.Empty<Processing.Scripts.IDataScript>(),
                                                                 ValidationContext.Loader.Dependencies
                                                                                  .ToArray());
}
