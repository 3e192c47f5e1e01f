/*
 * Checks a data script for dependency cycles that come through scripts it inherits indirectly, not
 * through the ones it declares itself. RootNodes hands the base rule its starting nodes. It builds
 * them from the script's full resolved dependency set minus its direct data script dependencies,
 * and keeps them in _inheritedDataScripts. MessageArguments reuses that array to name only the
 * inherited scripts that sit on a detected cycle. RootNodes must therefore have been read before
 * the message is built.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript
{
    /// <summary>
    /// Takes the Data Script context and it's inherited dependencies and lists those that are related to the data script as dependency cycle.  
    /// This simplifies the messaging so that we don't confuse users by listing inherited data scripts that don't cause issues.
    /// </summary>
    public class DataScriptHasNoDependencyCycleFromInheritedScriptDependencies : DataScriptDependencyCycleValidationRule
    {
        private readonly IDataScript _dataScript;
        /// <summary>
        /// This is not readonly because each read of RootNodes reassigns it. MessageArguments reads
        /// it back, and it is null until then.
        /// </summary>
        private IDataScript[] _inheritedDataScripts;
        private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;

        public DataScriptHasNoDependencyCycleFromInheritedScriptDependencies(IValidationContext validationContext,
                                                                             IDataScript dataScript,
                                                                             IWarehouseOperationNodeFactory warehouseOperationNodeFactory,
                                                                             IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
            : base(validationContext, dataScript, warehouseOperationNodeFactory)
        {
            _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
            _dataScript = dataScript;
        }

        public override System.Enum Code => ValidationCode.ProcessScriptInheritedScriptDependencyHasCyclicDependency;

        public override IStringFormatArguments MessageArguments
        {
            get
            {
                // Keeps the inherited scripts found on any detected cycle, quotes each name and
                // joins them with the identifier delimiter. For example, if A, B and C are
                // inherited and only B lies on a cycle, the list holds just the quoted B.
                var nameOfDataScriptsInDependencyCycle
                        = _inheritedDataScripts.Where(DependencyCyclesContainsScript)
                                               .Select(n => ValidationCodeText.Identifier_Quotes.FormatWith(n.Name))
                                               .Join(ValidationCodeText.Identifier_Delimiter);

                // The first argument is the base rule's description of the cycle nodes, and the
                // second is the list of inherited scripts involved.
                return new StringFormatArguments(DescriptionOfNodesInDependencyCycles).Add(nameOfDataScriptsInDependencyCycle);
            }
        }

        private bool DependencyCyclesContainsScript(IDataScript dataScript)
        {
            var judge = new NodeIsScriptJudge();
            // A script counts if NodeIsScriptJudge matches it to any node of any cycle.
            return DependencyCycles.Any(c => c.Nodes.Any(n => judge.NodeIsScript(n, dataScript)));
        }

        protected override IWarehouseOperationNodes RootNodes
        {
            get
            {
                // Removing the directly declared data script dependencies from the factory's full
                // set leaves only the inherited ones. A full set {A, B, C} with direct {A} yields
                // {B, C}. ToArray fixes the result, so MessageArguments sees the same scripts that
                // were used as roots.
                _inheritedDataScripts = _warehouseOperationWithDependenciesFactory.CreateForDataScript(_dataScript)
                                                                                  .Dependencies
                                                                                  .DataScripts
                                                                                  .Except(_dataScript.DataScriptDependencies)
                                                                                  .ToArray();

                return new WarehouseOperationNodes(_inheritedDataScripts);
            }
        }
    }
}
