/*
 * Swaps the calculation settings for one output column on a step, then has the change-column
 * cascader propagate that column change through the pipeline.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public class CalculationSettingReplacer : ICalculationSettingReplacer
    {
        private readonly IChangeColumnStepCascader changeColumnStepCascader;

        public CalculationSettingReplacer(
            IChangeColumnStepCascader changeColumnStepCascader)
        {
            this.changeColumnStepCascader = changeColumnStepCascader;
        }

        public void ReplaceSettings(IPipeline pipeline, IStep step, ICalculationSettings newSettings)
        {
            // The old settings for the same output column are removed before the new ones are
            // added, so the new settings take their place.
            step.CalculationTransformSettings.RemoveSettings(newSettings.OutputColumnId);
            step.CalculationTransformSettings.AddSettings(newSettings);

            // If no step comes before this one, FirstOrDefault returns the default id value.
            var prevStepId = pipeline.Steps.Before(step).Select(s => s.Id).FirstOrDefault();
            changeColumnStepCascader.CascadeColumnChangesAfterStep(pipeline, prevStepId, newSettings.OutputColumnId);
        }
    }
}
