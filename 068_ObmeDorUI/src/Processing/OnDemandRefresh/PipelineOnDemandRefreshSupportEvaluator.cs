/*
 * Works out why a pipeline is unsupported for, or skipped by, on-demand refresh, combining several
 * independent checks into one PipelineOnDemandRefreshReasons. CalculateOnDemandRefreshSupport
 * first exempts currency pipelines by database name. It then asks the loader, each step, the
 * warehouse load and the incremental load type in turn. Each check returns either a one-reason
 * result or null when it has nothing to report. The nulls are dropped and the rest merged in
 * order, so the result lists reasons in check order.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

/// <summary>
/// Judges whether a pipeline is <b>known</b> not to support on-demand refresh for an
/// <i>extrinsic</i> reason — one that isn't already exposed as an object property. Per-reason
/// judgement logic lives here.
/// </summary>
[SingleInstance]
public class PipelineOnDemandRefreshSupportEvaluator
{
    private IFromDataSourceLoaderDataAlwaysFullLoadsJudge _loaderDataAlwaysFullLoadsJudge;
    private IPipelinePerformsWarehouseIncrementalMergeJudge _warehouseIncrementalMergeJudge;
    private IDerivedIncrementalLoadTypeConfiguration _derivedIncrementalLoadTypeConfiguration;

    public const int EvaluationVersion = 6;

    public PipelineOnDemandRefreshSupportEvaluator(
        IFromDataSourceLoaderDataAlwaysFullLoadsJudge loaderDataAlwaysFullLoadsJudge,
        IPipelinePerformsWarehouseIncrementalMergeJudge warehouseIncrementalMergeJudge,
        IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration)
    {
        _loaderDataAlwaysFullLoadsJudge = loaderDataAlwaysFullLoadsJudge;
        _warehouseIncrementalMergeJudge = warehouseIncrementalMergeJudge;
        _derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
    }

    /// <summary>
    /// Returns Empty both for exempt currency pipelines and when no check reports anything, so
    /// callers can't tell those two cases apart from the result.
    /// </summary>
    public PipelineOnDemandRefreshReasons CalculateOnDemandRefreshSupport(IPipeline pipeline)
    {
        if (IsCurrencyPipeline(pipeline))
        {
            // A currency pipeline is never reported as unsupported or skipped.
            return PipelineOnDemandRefreshReasons.Empty();
        }

        // The step check contributes one entry per step, null or not, spread between the loader
        // and warehouse entries.
        IEnumerable<PipelineOnDemandRefreshReasons> reasons = [
            KnownFromLoader(pipeline),
            ..KnownFromSteps(pipeline),
            KnownFromWarehouseLoad(pipeline),
            KnownFromIncrementalLoadType(pipeline)
        ];

        // Merge concatenates lists, so seeding with Empty and folding left keeps check order. For
        // example, a pipeline whose table loader always full loads and which has one SQL step
        // yields DoesNotSupportReasons [NonIncrementalSourceLoad, ContainsSqlStep] and no skip
        // reasons.
        return reasons.NotNull().Aggregate(
            PipelineOnDemandRefreshReasons.Empty(),
            PipelineOnDemandRefreshReasons.Merge);
    }

    /// <summary>
    /// Exact, case-sensitive match on the database name; any other spelling goes through the full
    /// evaluation.
    /// </summary>
    private static bool IsCurrencyPipeline(IPipeline pipeline) =>
        pipeline.Name.Database.Value is
            "Currency rates" or
            "Currency rates (reporting)" or
            "Currency rates (specified)" or
            "Currency rates pivot";

    /// <summary>
    /// Handlers are positional, one per loader kind in the order Match defines. Table and query
    /// loaders defer to the full-load judge, the third kind is always skipped as a date-time
    /// pipeline, and data entry loaders are unsupported only when their keys don't support
    /// incremental load. The fifth kind reports nothing and the last is always unsupported.
    /// </summary>
    private PipelineOnDemandRefreshReasons KnownFromLoader(IPipeline pipeline) =>
        pipeline.Loader.Match<PipelineOnDemandRefreshReasons>(
            KnownFromTableLoader,
            KnownFromQueryLoader,
            _ => PipelineOnDemandRefreshReasons.Skipped(SkipOnDemandRefreshReason.DateTimePipeline),
            dataEntryLoader =>
                dataEntryLoader.KeysSupportIncremental() ? null :
                PipelineOnDemandRefreshReasons.Unsupported(UnsupportedOnDemandRefreshReason.DataEntryMissingKey),
            _ => null,
            _ => PipelineOnDemandRefreshReasons.Unsupported(UnsupportedOnDemandRefreshReason.WarehouseQueryPipeline));

    /// <summary>
    /// Only a false verdict clears the loader; any other result reports NonIncrementalSourceLoad.
    /// </summary>
    private PipelineOnDemandRefreshReasons KnownFromTableLoader(
        IFromDataSourceTableLoader dataSourceTableLoader) =>
        _loaderDataAlwaysFullLoadsJudge.TableLoaderAlwaysFullLoads(dataSourceTableLoader) is false
            ? null
            : PipelineOnDemandRefreshReasons.Unsupported(
                UnsupportedOnDemandRefreshReason.NonIncrementalSourceLoad);

    private PipelineOnDemandRefreshReasons KnownFromQueryLoader(
        IFromDataSourceQueryLoader dataSourceQueryLoader) =>
        _loaderDataAlwaysFullLoadsJudge.QueryLoaderAlwaysFullLoads(dataSourceQueryLoader) is false
            ? null
            : PipelineOnDemandRefreshReasons.Unsupported(
                UnsupportedOnDemandRefreshReason.NonIncrementalSourceLoad);

    private static IEnumerable<PipelineOnDemandRefreshReasons> KnownFromSteps(
        IPipeline pipeline) => pipeline.State.Steps.Select(KnownFromStepType);

    /// <summary>
    /// Only the fourth and sixth of the twelve positional handlers report a reason, for SQL and
    /// aggregate steps; reordering the lambdas would attach these reasons to other step kinds.
    /// </summary>
    private static PipelineOnDemandRefreshReasons KnownFromStepType(IStepState step) =>
        step.Match<PipelineOnDemandRefreshReasons>(
            _ => null,
            _ => null,
            _ => null,
            _ => PipelineOnDemandRefreshReasons.Unsupported(
                UnsupportedOnDemandRefreshReason.ContainsSqlStep),
            _ => null,
            _ => PipelineOnDemandRefreshReasons.Unsupported(
                UnsupportedOnDemandRefreshReason.ContainsAggregateStep),
            _ => null,
            _ => null,
            _ => null,
            _ => null,
            _ => null,
            _ => null);

    /// <summary>
    /// Reports NonIncrementalWarehouseLoad exactly when the judge says warehouse data is always
    /// fully loaded.
    /// </summary>
    private PipelineOnDemandRefreshReasons KnownFromWarehouseLoad(
        IPipeline pipeline) =>
        !_warehouseIncrementalMergeJudge.AlwaysFullLoadsWarehouseData(pipeline)
            ? null
            : PipelineOnDemandRefreshReasons.Unsupported(
                UnsupportedOnDemandRefreshReason.NonIncrementalWarehouseLoad);

    /// <summary>
    /// Judged only when the pipeline feeds a measure group.
    /// </summary>
    private PipelineOnDemandRefreshReasons KnownFromIncrementalLoadType(
        IPipeline pipeline) =>
        pipeline.Analytics.MeasureGroupEnabled &&
        _derivedIncrementalLoadTypeConfiguration.Get(pipeline) is not {QuickIncrementalType: IncrementalLoadType.Add}
            ? PipelineOnDemandRefreshReasons.Unsupported(
                UnsupportedOnDemandRefreshReason.NonAddOnlyQuickIncrementalType)
            : null;
}
