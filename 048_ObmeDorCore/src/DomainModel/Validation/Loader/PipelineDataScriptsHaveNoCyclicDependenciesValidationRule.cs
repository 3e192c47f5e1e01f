/*
 * Reuses the pipeline dependency cycle rule for a pipeline's data scripts. The subclass supplies
 * only its own validation code and the root nodes, which are built from the pipeline's data script
 * dependencies, and leaves the rest to the base rule.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public class PipelineDataScriptsHaveNoCyclicDependenciesValidationRule :
        PipelineDependencyCycleValidationRule

    {
        public PipelineDataScriptsHaveNoCyclicDependenciesValidationRule(
            IValidationContext validationContext,
            IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
            : base(validationContext, warehouseOperationNodeFactory)
        {
        }

        public override System.Enum Code =>
            ValidationCode.PipelineDataScriptHasCyclicDependency;

        protected override IWarehouseOperationNodes RootNodes
        {
            get
            {
                // A new node collection is built each time this property is read.
                return
                    new WarehouseOperationNodes(
                        ValidationContext.Pipeline.DataScriptDependencies);
            }
        }
    }
}
