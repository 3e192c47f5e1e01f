/*
 * Recomputes the effects of a calculated column on one pipeline step and then pushes the change
 * downstream. Apply looks up the column's calculation settings on the step. When settings are
 * found, it updates the column's data type, drops that column's data info entry on the step, and
 * refreshes its analytics. Whether or not settings were found, it then cascades the column change
 * to later steps and clears data info on every step after the given one.
 */
using System;
using Autofac.AttributeExtensions;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters.CalculatedColumnUpdaters
{
    /// <summary>
    /// Recomputes what a calculated column's expression produces, then invalidates data info on
    /// this step and on the steps after it.
    /// </summary>
    // Its interface sits in the parent namespace, so the IFoo -> Foo convention misses it.
    [InstancePerDependency(As = new[] { typeof(ICalculatedColumnExpressionApplier) })]
    public class CalculatedColumnExpressionApplier : ICalculatedColumnExpressionApplier
    {
        private readonly ICalculatedColumnTypeUpdater _typeUpdater;
        private readonly ICalculatedColumnAnalyticsUpdater _analyticsUpdater;
        private readonly IClearStepDataInfoUpdater _clearStepDataInfoUpdater;
        private readonly IChangeColumnStepCascader _changeColumnStepCascader;

        public CalculatedColumnExpressionApplier(ICalculatedColumnTypeUpdater typeUpdater,
                                                 ICalculatedColumnAnalyticsUpdater analyticsUpdater,
                                                 IClearStepDataInfoUpdater clearStepDataInfoUpdater,
                                                 IChangeColumnStepCascader changeColumnStepCascader)
        {
            _typeUpdater = typeUpdater;
            _analyticsUpdater = analyticsUpdater;
            _clearStepDataInfoUpdater = clearStepDataInfoUpdater;
            _changeColumnStepCascader = changeColumnStepCascader;
        }

        public async Task Apply(IPipeline pipeline, Guid stepId, ColumnId columnId, CancellationToken cancellationToken)
        {
            // A null result means the step has no calculation settings for this column, so the
            // type, data info and analytics updates are skipped.
            IHydratedCalculationSettings calculationSettings = GetCalculatedColumn(pipeline, stepId, columnId);

            if (calculationSettings != null)
            {
                await _typeUpdater.UpdateCalculatedColumnDataType(pipeline, stepId, calculationSettings, cancellationToken).ConfigureAwait(false);
                // Set only after the type update has run, so the step does not keep data info that
                // was worked out under the column's previous expression.
                pipeline[stepId].DataInfo[columnId] = null;
                _analyticsUpdater.UpdateCalculatedColumnAnalytics(pipeline, calculationSettings);
            }

            // Runs even when no calculation settings were found, so later steps still receive the
            // column change.
            _changeColumnStepCascader.CascadeColumnChangesAfterStep(pipeline, stepId, columnId);

            // Clears data info only on the steps after stepId. On this step, only the single
            // column's entry was cleared above, and only when settings existed.
            _clearStepDataInfoUpdater.ClearStepDataInfo(new StepsAfterStepIterator(pipeline, pipeline[stepId]).Steps);
        }

        private static IHydratedCalculationSettings GetCalculatedColumn(IPipeline pipeline, Guid stepId, ColumnId columnId)
        {
            // Reads the settings from the step's calculation transform; a null result makes Apply
            // skip the type and analytics updates.
            return pipeline[stepId].CalculationTransformSettings.GetColumnSettings(columnId);
        }
    }
}
