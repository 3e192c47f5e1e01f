/*
 * Gathers every validation rule for one root pipeline together with what it depends on.
 * Enumerating Rules yields, in order, the root pipeline's rules, then cube-usage, warehouse-usage
 * and model-processing rules, then dependency rules, then rules for the loader's enabled data
 * sources. Nothing is computed until the sequence is enumerated. Each enumeration builds the cube
 * relationship set and the tabular relationship graph once from all pipelines in the model, and
 * shares them between the root pipeline and its dependent pipelines. Every rule set is handed a
 * freshly created context that carries only the model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Data;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;
using ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public class PipelineWithDependenciesRuleSet : IPipelineWithDependenciesRuleSet
    {
        readonly IReadOnlyModel _model;
        readonly IPipeline _pipeline;
        readonly IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider  _warehouseDataOperationsDependenciesProvider;
        readonly IValidDataSourceDependenciesRetriever _validDataSourceDependenciesRetriever;
        readonly ICubeUsageRuleSet _cubeUsageRuleSet;
        readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
        readonly IDataSourceRuleSet _dataSourceRuleSet;
        readonly IModelProcessingRuleSet _modelProcessingRuleSet;
        readonly ScopedPipelineRuleSet _pipelineRuleSet;
        readonly ProcessScriptRuleSet _processScriptRuleSet;

        public PipelineWithDependenciesRuleSet(IReadOnlyModel model,
            IPipeline pipeline,
            IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider,
            IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever,
            ICubeUsageRuleSet cubeUsageRuleSet,
            IWarehouseUsageRuleSet warehouseUsageRuleSet,
            IDataSourceRuleSet dataSourceRuleSet,
            IModelProcessingRuleSet modelProcessingRuleSet,
            ScopedPipelineRuleSet pipelineRuleSet,
            ProcessScriptRuleSet processScriptRuleSet)
        {
            _model = model;
            _pipeline = pipeline;
            _warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesProvider;
            _validDataSourceDependenciesRetriever = validDataSourceDependenciesRetriever;
            _cubeUsageRuleSet = cubeUsageRuleSet;
            _warehouseUsageRuleSet = warehouseUsageRuleSet;
            _dataSourceRuleSet = dataSourceRuleSet;
            _modelProcessingRuleSet = modelProcessingRuleSet;
            _pipelineRuleSet = pipelineRuleSet;
            _processScriptRuleSet = processScriptRuleSet;
        }

        /// <summary>
        /// Builds a new context on each access with only Model set, so no rule set sees another's
        /// changes to it.
        /// </summary>
        ValidationContext ValidationContext => new ValidationContext { Model = _model };

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                var allPipelines = _model.AllPipelines;

                // Built from every pipeline in the model, not just the root, so that pipeline
                // rules can see relationships that cross pipelines.
                var cubeRelationships = new CubeRelationshipSet(allPipelines.SelectMany(p => p.CubeRelationships));

                // The graph is built once per enumeration and then passed to each GetPipelineRules
                // call.
                var tabularRelationshipGraphProvider = new TabularRelationshipGraphProviderFactory().CreateTabularRelationshipGraphProvider(allPipelines);

                foreach (var rule in GetPipelineRules(_pipeline, cubeRelationships, tabularRelationshipGraphProvider))
                {
                    yield return rule;
                }

                foreach (var rule in CubeRules)
                {
                    yield return rule;
                }

                foreach (var rule in WarehouseRules)
                {
                    yield return rule;
                }

                foreach (var rule in ProcessingRules)
                {
                    yield return rule;
                }

                foreach (var rule in DependencyRules(cubeRelationships, tabularRelationshipGraphProvider))
                {
                    yield return rule;
                }

                // Data source rules are requested with CancellationToken.None, so their evaluation
                // cannot be cancelled through this path.
                foreach (var rule in DataSourceRules(CancellationToken.None))
                {
                    yield return rule;
                }
            }
        }

        /// <summary>
        /// Yields structure-script rules first, then data-script rules, then rules for the other
        /// pipelines that the root pipeline's data operations depend on.
        /// </summary>
        IEnumerable<IValidationRule> DependencyRules(CubeRelationshipSet cubeRelationships, ITabularRelationshipGraphProvider tabularRelationshipGraphProvider)
        {
            var structureScriptDependencies = StructureScriptDependencies();
            // All structure scripts in the model are included, not only those tied to the root
            // pipeline. Scripts with no matching mutable script are dropped by NotNull.
            foreach (var rule in structureScriptDependencies.Select(GetMutableProcessScript).NotNull().SelectMany(ProcessScriptRules))
            {
                yield return rule;
            }

            var dataOperationDependencies = DataOperationDependencies();
            var dataScriptDependencies = dataOperationDependencies.DataScripts;

            foreach (var rule in dataScriptDependencies.Select(GetMutableProcessScript).NotNull().SelectMany(ProcessScriptRules))
            {
                yield return rule;
            }

            // The root pipeline is excluded because its rules were already yielded first in Rules.
            // Keeping it would duplicate them.
            var pipelinesOfInterest = dataOperationDependencies.Pipelines.Where(p => !_pipeline.Equals(p));

            foreach (var rule in pipelinesOfInterest.SelectMany(p=>GetPipelineRules(p, cubeRelationships, tabularRelationshipGraphProvider)))
            {
                yield return rule;
            }
        }

        IEnumerable<IValidationRule> DataSourceRules(CancellationToken cancellationToken)
        {
            // Only enabled data sources reached from the root pipeline's loader get rules, and
            // each gets a fresh context.
            return _validDataSourceDependenciesRetriever.GetDataSources(_pipeline.Loader)
                .Where(d => d.Enabled)
                .SelectMany(ds => _dataSourceRuleSet.GetRules(ValidationContext, ds, cancellationToken));
        }

        IEnumerable<IStructureScript> StructureScriptDependencies()
        {
            return _model.StructureScripts;
        }

        IWarehouseOperationNodes DataOperationDependencies()
        {
            // Seeds the dependency search with the root pipeline alone and no data scripts.
            var operationNodes =
                new WarehouseOperationNodes(new List<IDataScript>(), new List<IPipeline>() { _pipeline });

            return _warehouseDataOperationsDependenciesProvider.GetAllDependencyNodes(operationNodes);
        }

        IEnumerable<IValidationRule> GetPipelineRules(IPipeline specificPipeline, CubeRelationshipSet cubeRelationships, ITabularRelationshipGraphProvider tabularRelationshipGraphProvider)
        {
            // Shared by the root pipeline and every dependent pipeline, so all are checked against
            // the same relationship set and graph.
            return _pipelineRuleSet.GetRules(ValidationContext, specificPipeline, cubeRelationships, tabularRelationshipGraphProvider);
        }

        IEnumerable<IValidationRule> ProcessScriptRules(IMutableProcessScript processScript)
        {
            return _processScriptRuleSet.GetRules(ValidationContext, processScript);
        }

        IEnumerable<IValidationRule> CubeRules => _cubeUsageRuleSet.Rules;

        IEnumerable<IValidationRule> WarehouseRules => _warehouseUsageRuleSet.Rules;

        IEnumerable<IValidationRule> ProcessingRules => _modelProcessingRuleSet.GetRules(ValidationContext);

        /// <summary>
        /// Maps a script to the model's mutable script with the same id. SingleOrDefault gives null
        /// when none matches and throws when two share that id.
        /// </summary>
        IMutableProcessScript GetMutableProcessScript(IProcessScript processScript)
        {
            return _model.ProcessScripts.SingleOrDefault(s => s.ProcessScriptId == processScript.ProcessScriptId);
        }

    }
}
