/*
 * Reuses the pipeline dependency-cycle check for a single step and reports the result under the
 * step's own validation code.
 */
using System;
using System.Linq;
using Pelvazo.Collections.Trees;
using ObmeDor.Core.DomainModel.Validation.Pipeline;


namespace ObmeDor.Core.DomainModel.Validation.Step {
    public class StepHasNoCyclicDependenciesFromPipelinesValidationRule : PipelineDependencyCycleValidationRule {
        public StepHasNoCyclicDependenciesFromPipelinesValidationRule(IValidationContext validationContext, Processing.IWarehouseOperationNodeFactory warehouseOperationNodeFactory) : base(validationContext, warehouseOperationNodeFactory) { }
        public override Enum Code => ValidationCode.StepDependencyCycle;
        /// <summary>
        /// The root nodes given to the base check are an empty script array plus the step's
        /// Dependencies copied into an array, so only those dependencies are the starting points.
        /// </summary>
        protected override Processing.IWarehouseOperationNodes RootNodes => new Processing.WarehouseOperationNodes(new Processing.Scripts.IDataScript[0], ValidationContext.Step.Dependencies.ToArray());
    }
}
