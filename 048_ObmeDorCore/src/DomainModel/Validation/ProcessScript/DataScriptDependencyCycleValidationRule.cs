/*
 * Narrows the base class's dependency-cycle validation to a single data script: a graph node
 * counts as the object being validated only when it matches the script passed to the constructor.
 * The match itself is delegated to NodeIsScriptJudge.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
	public abstract class DataScriptDependencyCycleValidationRule : ProcessingDependencyCycleValidationRule
	{
		private readonly IDataScript dataScript;

		protected DataScriptDependencyCycleValidationRule(IValidationContext validationContext,
		                                                  IDataScript dataScript,
		                                                  IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
			: 
			base(validationContext, warehouseOperationNodeFactory)
		{
			this.dataScript = dataScript;
		}

		protected override bool NodeIsValidatingObject(WarehouseOperationNode node)
		{
			// A new judge is built on each call, and the match relies on how the script implements
			// Equals.
			return new NodeIsScriptJudge().NodeIsScript(node, dataScript);
		}
	}
}
