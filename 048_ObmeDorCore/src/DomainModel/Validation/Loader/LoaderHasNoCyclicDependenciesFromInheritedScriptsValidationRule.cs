/*
 * Applies the base pipeline rule's cycle check for inherited scripts to a loader. This class
 * supplies only its own validation code and the loader's dependencies as the pipelines to inspect.
 * The base class does all other work with the two factories passed through.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public class LoaderHasNoCyclicDependenciesFromInheritedScriptsValidationRule : 
        PipelineHasNoCyclicDependenciesFromInheritedScriptsValidationRule
    {
        public LoaderHasNoCyclicDependenciesFromInheritedScriptsValidationRule(IValidationContext validationContext, 
            IWarehouseOperationNodeFactory warehouseOperationNodeFactory,
            IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory) :
            base(validationContext, warehouseOperationNodeFactory, warehouseOperationWithDependenciesFactory)
        {
        }

        public override System.Enum Code => ValidationCode.LoaderDependencyCycleFromInheritedScripts;

        /// <summary>
        /// These are the pipelines the base check walks when it looks for a cycle.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<IPipeline> PipelineDependencies
            => ValidationContext.Pipeline.Loader.Dependencies;
    }
}
