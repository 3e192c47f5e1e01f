/*
 * Decides whether a pipeline can run in real time by running checks in a fixed order: the loader
 * kind, then each step, then whether the warehouse load needs an incremental merge. The first
 * check that returns a verdict wins. A null result means "no opinion" and passes control to the
 * next check. Loader and merge questions go to injected judges, while the step-type rules are
 * fixed here. If no check objects, the pipeline is reported as supporting real time.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using Pelvazo.Query.ModelLinking;
using IRealTimeSupport = Pelvazo.Query.ModelLinking.IRealTimeSupport;

namespace ObmeDor.UI.Processing.RealTime;

[SingleInstance]
internal partial class PipelineRealTimeSupportEvaluator
{
	private readonly IFromDataSourceLoaderDataAlwaysFullLoadsJudge loaderDataAlwaysFullLoadsJudge;
	private readonly IPipelinePerformsWarehouseIncrementalMergeJudge warehouseIncrementalMergeJudge;
	private readonly ICalculationCostEvaluator calculationCostEvaluator;

	public PipelineRealTimeSupportEvaluator(IFromDataSourceLoaderDataAlwaysFullLoadsJudge loaderDataAlwaysFullLoadsJudge, IPipelinePerformsWarehouseIncrementalMergeJudge warehouseIncrementalMergeJudge, ICalculationCostEvaluator calculationCostEvaluator)
	{
		this.loaderDataAlwaysFullLoadsJudge = loaderDataAlwaysFullLoadsJudge;
		this.warehouseIncrementalMergeJudge = warehouseIncrementalMergeJudge;
		this.calculationCostEvaluator = calculationCostEvaluator;
	}

	public IRealTimeSupport CalculateRealTimeSupport(IPipeline pipeline)
	{
		// Order matters because the ?? chain stops at the first non-null. For example, a
		// date-settings loader yields SkipsRealTime even when a later step is custom SQL.
		return KnownFromLoader(pipeline) ?? KnownFromSteps(pipeline) ?? KnownFromWarehouseLoad(pipeline) ?? new SupportsRealTime();
	}

	private IRealTimeSupport? KnownFromLoader(IPipeline pipeline)
	{
		// Each loader kind maps to either a verdict or null. Data-entry loaders defer only when
		// their keys support incremental loads, and pipeline loaders never decide. The explicit
		// cast gives that branch's lambda a typed null.
		return pipeline.Loader.Match(
			dataSourceTableLoader => KnownFromTableLoader(dataSourceTableLoader),
			dataSourceQueryLoader => KnownFromQueryLoader(dataSourceQueryLoader),
			dateSettingsLoader => new SkipsRealTime(SkipRealTimeReason.DateSettings),
			dataEntryLoader => dataEntryLoader.KeysSupportIncremental() ? null : new DoesNotSupportRealTime(UnsupportedRealTimeReason.PipelineRequiresAlwaysFullLoad),
			pipelineLoader => (IRealTimeSupport?)null,
			warehouseQueryLoader => new DoesNotSupportRealTime(UnsupportedRealTimeReason.WarehouseSource)
		);
	}

	private DoesNotSupportRealTime? KnownFromTableLoader(IFromDataSourceTableLoader dataSourceTableLoader)
	{
		return loaderDataAlwaysFullLoadsJudge.TableLoaderAlwaysFullLoads(dataSourceTableLoader) == false ? null : new DoesNotSupportRealTime(UnsupportedRealTimeReason.PipelineRequiresAlwaysFullLoad);
	}

	private DoesNotSupportRealTime? KnownFromQueryLoader(IFromDataSourceQueryLoader dataSourceQueryLoader)
	{
		return loaderDataAlwaysFullLoadsJudge.QueryLoaderAlwaysFullLoads(dataSourceQueryLoader) == false ? null : new DoesNotSupportRealTime(UnsupportedRealTimeReason.PipelineRequiresAlwaysFullLoad);
	}

	private IRealTimeSupport? KnownFromSteps(IPipeline pipeline)
	{
		// Select is lazy, so FirstOrDefault stops at the first step that gives a verdict, and
		// later steps are not evaluated. A pipeline with no steps yields null.
		return pipeline.State.Steps.Select(KnownFromStep).FirstOrDefault(support => support != null);
	}

	private IRealTimeSupport? KnownFromStep(IStepState step)
	{
		return KnownFromStepType(step) ?? KnownFromCommonStepSettings(step);
	}

	private static IRealTimeSupport? KnownFromStepType(IStepState step)
	{
		// Only custom SQL and aggregate steps are rejected by type; every other step type defers.
		return step.Match(
			initialMapping => null,
			initialPassthrough => null,
			mapping => null,
			sql => new DoesNotSupportRealTime(UnsupportedRealTimeReason.CustomSqlStep),
			union => null,
			aggregate => new DoesNotSupportRealTime(UnsupportedRealTimeReason.AggregateStep),
			unpivot => null,
			history => null,
			cdm => null,
			classification => null,
			rest => null
		);
	}

	private IRealTimeSupport? KnownFromWarehouseLoad(IPipeline pipeline)
	{
		// This check runs last, so a loader or step verdict takes precedence over the merge
		// reason.
		return warehouseIncrementalMergeJudge.PerformsWarehouseIncrementalMerge(pipeline) ? new DoesNotSupportRealTime(UnsupportedRealTimeReason.RequiresWarehouseMerge) : null;
	}
}
