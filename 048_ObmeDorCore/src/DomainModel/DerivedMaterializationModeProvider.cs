/*
 * Decides whether a pipeline set to automatic materialization is built in the warehouse as a view
 * or a table. It runs a fixed series of checks over the pipeline's steps and loader and returns at
 * the first one that applies. Step kinds are tested through the step Match overloads, the loader
 * through the full-load judge, and calculations through the cost evaluator. Each decision is
 * logged at debug level with its reason.
 */
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel
{
    [SingleInstance]
    public class DerivedMaterializationModeProvider
    {
        private readonly ICalculationCostEvaluator _calculationCostEvaluator;
        private readonly IFromDataSourceLoaderDataAlwaysFullLoadsJudge _dataAlwaysFullLoadsJudge;
        private readonly ILogger _logger;

        public DerivedMaterializationModeProvider(ICalculationCostEvaluator calculationCostEvaluator, IFromDataSourceLoaderDataAlwaysFullLoadsJudge dataAlwaysFullLoadsJudge, ILogger logger)
        {
            _calculationCostEvaluator = calculationCostEvaluator;
            _dataAlwaysFullLoadsJudge = dataAlwaysFullLoadsJudge;
            _logger = logger;
        }

        public WarehouseMaterializationMode DeriveMaterializationModeForAuto(IPipeline pipeline)
        {
            // The eighth step kind forces a view and overrides every table rule below; the other
            // MatchSpecific slots are null and the last lambda returns false.
            if (pipeline.State.Steps.Any(s => s.MatchSpecific<bool>(
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        _ => true,
                        null,
                        null,
                        null,
                        null,
                        _ => false)))
            {
                _logger.Debug("Selecting {MaterializationMode} for pipeline {Pipeline} because of the step types used", nameof(WarehouseMaterializationMode.View), pipeline.Name.Display.DefaultCultureValue);
                return WarehouseMaterializationMode.View;
            }

            // This runs only after the view check, so a pipeline with both the eighth kind and a
            // table-preferring kind still becomes a view.
            if (pipeline.State.Steps.Any(PreferTable))
            {

                _logger.Debug("Selecting {MaterializationMode} for pipeline {Pipeline} because of the step types used", nameof(WarehouseMaterializationMode.Table), pipeline.Name.Display.DefaultCultureValue);
                return WarehouseMaterializationMode.Table;
            }

            // A null from the loader match counts as false, so an undecided load behaviour does
            // not force a table.
            if (DataSourceAlwaysFullLoads(pipeline.Loader) ?? false)
            {
                _logger.Debug("Selecting {MaterializationMode} for pipeline {Pipeline} because of source load configuration", nameof(WarehouseMaterializationMode.Table), pipeline.Name.Display.DefaultCultureValue);
                return WarehouseMaterializationMode.Table;
            }

            // A single lookup column setting on any step is enough to choose a table.
            if (pipeline.State.Steps.Any(s => s.LookupTransformSettings.ColumnSettings.Any(_ => true)))
            {
                _logger.Debug("Selecting {MaterializationMode} for pipeline {Pipeline} because of lookups", nameof(WarehouseMaterializationMode.Table), pipeline.Name.Display.DefaultCultureValue);
                return WarehouseMaterializationMode.Table;
            }

            // Every calculation column of every step is checked. Only an explicit true counts, so
            // a null or false result from the evaluator falls through to the default view.
            if (pipeline.State.Steps.SelectMany(s => s.CalculationTransformSettings.ColumnSettings).Any(calculationSettings => _calculationCostEvaluator.IsHeuristicallyExpensive(calculationSettings, BetterOffMaterialized) == true))
            {
                _logger.Debug("Selecting {MaterializationMode} for pipeline {Pipeline} because of expensive calculations", nameof(WarehouseMaterializationMode.Table), pipeline.Name.Display.DefaultCultureValue);
                return WarehouseMaterializationMode.Table;
            }

            _logger.Debug("Selecting {MaterializationMode} for pipeline {Pipeline} because of (default)", nameof(WarehouseMaterializationMode.View), pipeline.Name.Display.DefaultCultureValue);
            return WarehouseMaterializationMode.View;
        }

        /// <summary>
        /// Of the twelve step kinds, only the fourth to seventh prefer a table.
        /// </summary>
        private static bool PreferTable(IStepState step)
        {
            return step.Match<bool>(
                _ => false,
                _ => false,
                _ => false,
                _ => true,
                _ => true,
                _ => true,
                _ => true,
                _ => false,
                _ => false,
                _ => false,
                _ => false,
                _ => false);
        }

        /// <summary>
        /// Both criteria flags are true, and a new instance is built on each access.
        /// </summary>
        private static CalculationCostCriteria BetterOffMaterialized => new(true, true);

        private bool? DataSourceAlwaysFullLoads(ILoader loader)
        {
            // Table and query loaders defer to the judge. A data-entry loader counts as always
            // full-loading when its keys do not support incremental loads. The three other loader
            // kinds give false.
            return loader.Match<bool?>(
                dataSourceTableLoader => _dataAlwaysFullLoadsJudge.TableLoaderAlwaysFullLoads(dataSourceTableLoader),
                dataSourceQueryLoader => _dataAlwaysFullLoadsJudge.QueryLoaderAlwaysFullLoads(dataSourceQueryLoader),
                _ => false,
                dataEntryLoader => !dataEntryLoader.KeysSupportIncremental(),
                _ => false,
                _ => false);
        }
    }
}
