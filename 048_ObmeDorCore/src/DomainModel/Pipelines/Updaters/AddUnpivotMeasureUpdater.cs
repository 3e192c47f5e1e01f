/*
 * Adds a measure output to an unpivot step. It first picks a display name for the measure that
 * clashes with no display or database name in the step's schema. It then appends measure settings
 * carrying that name and the given column id, cascades the new column to the steps after the
 * unpivot step, and enables measure analytics for it. The pipeline is fixed at construction, so an
 * instance works only on that pipeline.
 */
using System.Linq;

using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class AddUnpivotMeasureUpdater : IAddUnpivotMeasureUpdater
    {
        public AddUnpivotMeasureUpdater(IAddColumnStepCascader addColumnStepCascader, IPipeline pipeline, IUniqueNameGenerator uniqueNameGenerator)
        {
            _addColumnStepCascader = addColumnStepCascader;
            _pipeline = pipeline;
            _uniqueNameGenerator = uniqueNameGenerator;
        }

        public void AddUnpivotMeasure(IUnpivotStep unpivotStep, ColumnId measureColumnId, string measureName)
        {
            // The unique name is worked out before the settings are added, so the schema it is
            // checked against does not yet include the new measure.
            var settings = new UnpivotMeasureColumnSettings(GetUniqueColumnDisplayName(unpivotStep, measureName), measureColumnId);
            unpivotStep.UnpivotSettings.AddSettings(settings);
            _addColumnStepCascader.CascadeAddColumnAfterStep(measureColumnId, unpivotStep, _pipeline);
            // Set last, after the new column has been cascaded through the following steps.
            _pipeline.Analytics[measureColumnId].MeasureAnalytics.Enabled = true;
        }

        DisplayName GetUniqueColumnDisplayName(IStep step, string measureName)
        {
            var inputColumns = step.GetSchema().Columns;
            // Both display and database names go into one list, so a requested name is treated as
            // taken when it matches either kind of name of any column.
            var allColumnNames = inputColumns.Select(c => c.Name.Display.Value).Concat(inputColumns.Select(c => c.Name.Database.Value));
            return new DisplayName(_uniqueNameGenerator.MakeUniqueWithSpaces(measureName, allColumnNames));
        }

        readonly IAddColumnStepCascader _addColumnStepCascader;
        readonly IPipeline _pipeline;
        readonly IUniqueNameGenerator _uniqueNameGenerator;
    }
}
