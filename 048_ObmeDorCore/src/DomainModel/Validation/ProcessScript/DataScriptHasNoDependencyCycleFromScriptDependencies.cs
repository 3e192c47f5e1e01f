/*
 * Detects dependency cycles for a data script that start from the data scripts it declares
 * directly. This class supplies the error code and root nodes to the base cycle rule.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    // ReSharper disable once UnusedType.Global
    public class DataScriptHasNoDependencyCycleFromScriptDependencies : DataScriptDependencyCycleValidationRule
    {
        private readonly IDataScript _dataScript;

        public DataScriptHasNoDependencyCycleFromScriptDependencies(IValidationContext validationContext, 
                                                                    IDataScript dataScript,
                                                                    IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
            : base(validationContext, dataScript, warehouseOperationNodeFactory)
        {
            _dataScript = dataScript;
        }

        public override System.Enum Code => ValidationCode.ProcessScriptScriptDependencyHasCyclicDependency;

        /// <summary>
        /// Only directly declared script dependencies are roots here. Inherited scripts and
        /// pipelines are covered by the inherited-dependency and pipeline-dependency rules.
        /// </summary>
        protected override IWarehouseOperationNodes RootNodes => new WarehouseOperationNodes(_dataScript.DataScriptDependencies);
    }
}
