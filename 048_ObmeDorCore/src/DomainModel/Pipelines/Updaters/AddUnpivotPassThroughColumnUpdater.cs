/*
 * Turns an input column of an unpivot step into a pass-through column. Any unpivot entry for the
 * column is dropped, a pass-through entry is added, and the column is cascaded to the steps after
 * the unpivot step in the given pipeline.
 */
using System.Linq;

using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class AddUnpivotPassThroughColumnUpdater : IAddUnpivotPassThroughColumnUpdater
    {
        public AddUnpivotPassThroughColumnUpdater(IAddColumnStepCascader addColumnStepCascader)
        {
            _addColumnStepCascader = addColumnStepCascader;
        }

        public void Update(IPipeline pipeline, IUnpivotStep unpivotStep, ColumnId columnId)
        {
            var unpivotSettings = unpivotStep.UnpivotSettings;
            // Without this check the existing unpivot entry would be left alongside the new
            // pass-through entry.
            if (unpivotSettings.UnpivotColumnSettings.FirstOrDefault(s => s.InputColumnId == columnId) != null)
            {
                unpivotSettings.RemoveUnpivot(columnId);
            }
            unpivotSettings.AddSettings(new UnpivotPassThroughColumnSettings(columnId));
            _addColumnStepCascader.CascadeAddColumnAfterStep(columnId, unpivotStep, pipeline);
        }

        readonly IAddColumnStepCascader _addColumnStepCascader;
    }
}
