/*
 * Checks a pipeline for dependency cycles that run through data scripts it reaches indirectly. The
 * root nodes are scripts found among the pipeline's full dependencies that are absent from its own
 * DataScriptDependencies. Each of those scripts must also depend on at least one pipeline in the
 * subclass-supplied PipelineDependencies. The base class searches for cycles from these roots. The
 * message then lists each such script that appears in any cycle, quoted and joined by the
 * identifier delimiter.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;
using Irony;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public abstract class PipelineHasNoCyclicDependenciesFromInheritedScriptsValidationRule : PipelineDependencyCycleValidationRule
    {
        private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;
        /// <summary>
        /// The array is filled when RootNodes is read and then consumed by MessageArguments, so
        /// RootNodes must be read first.
        /// </summary>
        private IDataScript[] _inheritedDataScripts;

        protected abstract IEnumerable<IPipeline> PipelineDependencies { get; }

        protected PipelineHasNoCyclicDependenciesFromInheritedScriptsValidationRule(
            IValidationContext validationContext,
            IWarehouseOperationNodeFactory warehouseOperationNodeFactory,
            IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
            : base(validationContext, warehouseOperationNodeFactory)
        {
            _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
        }

        public override IStringFormatArguments MessageArguments
        {
            get
            {
                var scripts = _inheritedDataScripts
                    .Where(DependencyCyclesContainsScript)
                    .Select(n => ValidationCodeText.Identifier_Quotes.FormatWith(n.Name)).Join(ValidationCodeText.Identifier_Delimiter);
                return new StringFormatArguments(DescriptionOfNodesInDependencyCycles).Add(scripts);
            }
        }

        private bool DependencyCyclesContainsScript(IDataScript dataScript)
        {
            var judge = new NodeIsScriptJudge();
            // A script counts when it matches a node of any cycle. A new NodeIsScriptJudge is
            // created for each script checked.
            return DependencyCycles.Any(c => c.Nodes.Any(n => judge.NodeIsScript(n, dataScript)));
        }

        protected override IWarehouseOperationNodes RootNodes
        {
            get
            {
                _inheritedDataScripts = _warehouseOperationWithDependenciesFactory.CreateForPipeline(ValidationContext.Pipeline)
                    .Dependencies.DataScripts.Except(ValidationContext.Pipeline.DataScriptDependencies)
                    .Where(ScriptDependsOnTargetDependencies).ToArray();
                // Only scripts serve as roots here, so the pipeline list is passed empty.
                return new WarehouseOperationNodes(_inheritedDataScripts, new IPipeline[0]);
            }
        }

        private bool ScriptDependsOnTargetDependencies(IDataScript script)
        {
            return _warehouseOperationWithDependenciesFactory.CreateForDataScript(script).Dependencies.Pipelines.Intersect(PipelineDependencies)
                .Any();
        }
    }
}
