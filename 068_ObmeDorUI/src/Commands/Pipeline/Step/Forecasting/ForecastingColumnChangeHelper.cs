/*
 * Passes a forecasting step's column change on to the rest of the pipeline through two cascaders
 * supplied by the container. The old column is cascaded as a removal keyed by the step's Id. The
 * new column is cascaded as an addition or update that receives the step itself. A null on either
 * side skips that half.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Commands.Pipeline.Step.Forecasting
{
    [InstancePerDependency(As = new Type[] { typeof(IForecastingColumnChangeHelper) })]
    public class ForecastingColumnChangeHelper : IForecastingColumnChangeHelper
    {
        private readonly IAddAndUpdateColumnsStepCascader _columnAddedStepCascader;
        private readonly IRemoveColumnsStepCascader _removeColumnsStepCascader;

        public ForecastingColumnChangeHelper(IAddAndUpdateColumnsStepCascader columnAddedStepCascader, 
            IRemoveColumnsStepCascader removeColumnsStepCascader)
        {
            _columnAddedStepCascader = columnAddedStepCascader;
            _removeColumnsStepCascader = removeColumnsStepCascader;
        }

        // Removal runs before addition, so with old A and new B the pipeline first drops A and
        // then adds or updates B; with only a new column, only the add cascade runs.
        public void CascadeColumnChanges(IPipeline pipeline, IForecastingStep step, ColumnId oldColumn, ColumnId newColumn)
        {
            if (oldColumn != null)
            {
                _removeColumnsStepCascader.CascadeRemoveColumn(oldColumn, step.Id, pipeline);
            }

            if (newColumn != null)
            {
                _columnAddedStepCascader.CascadeAddAndUpdateColumn(newColumn, step, pipeline);
            }
        }
    }
}
