/*
 * Runs the pipeline-level check for dependency cycles that come from inherited scripts, but for a
 * single step. It passes the step's dependencies as the pipelines to inspect and reports problems
 * under its own validation code.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Validation.Step
{
    public class StepHasNoCyclicDependenciesFromInheritedScriptsValidationRule : PipelineHasNoCyclicDependenciesFromInheritedScriptsValidationRule
    {
        public StepHasNoCyclicDependenciesFromInheritedScriptsValidationRule(IValidationContext validationContext, IWarehouseOperationNodeFactory warehouseOperationNodeFactory, IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
            : base(validationContext, warehouseOperationNodeFactory, warehouseOperationWithDependenciesFactory)
        {
        }

        public override Enum Code => ValidationCode.StepDependencyCycleFromInheritedScripts;
        /// <summary>
        /// This property and Code are the only overrides, so the cycle search itself is the base
        /// class's.
        /// </summary>
        protected override IEnumerable<IPipeline> PipelineDependencies => ValidationContext.Step.Dependencies;
    }
}
