/*
 * Detects dependency cycles for a data script that start from the pipelines it depends on. This
 * class picks the error code and supplies the root nodes passed to the base cycle rule.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    // ReSharper disable once UnusedType.Global
    public class DataScriptHasNoDependencyCycleFromPipelineDependencies : DataScriptDependencyCycleValidationRule
    {
        private readonly IDataScript _dataScript;

        public DataScriptHasNoDependencyCycleFromPipelineDependencies(IValidationContext validationContext,
                                                                      IDataScript dataScript,
                                                                      IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
            : base(validationContext, dataScript, warehouseOperationNodeFactory)
        {
            _dataScript = dataScript;
        }

        public override System.Enum Code => ValidationCode.ProcessScriptPipelineDependencyHasCyclicDependency;

        /// <summary>
        /// There are no script roots. The pipeline roots are resolved against the current model on
        /// every read, so they follow changes to the model.
        /// </summary>
        protected override IWarehouseOperationNodes RootNodes => new WarehouseOperationNodes([], _dataScript.ResolvePipelineDependencies(ValidationContext.Model));
    }
}
