/*
 * Points an unpivot input column at a measure column. If the column already has unpivot settings,
 * only its measure reference is replaced. Otherwise new unpivot settings are added with that
 * measure reference and a pivot key value taken from the column's display name in the step's input
 * schema.
 */
using System.Linq;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] { typeof(ISetUnpivotMeasureColumnUpdater) })]
    public class SetUnpivotMeasureColumnUpdater : ISetUnpivotMeasureColumnUpdater
    {
        public void SetMeasureColumn(IUnpivotStep unpivotStep, ColumnId columnId, UnpivotMeasureColumnSettings measureColumn)
        {
            var columnSettings = unpivotStep.UnpivotSettings.UnpivotColumnSettings.FirstOrDefault(s => s.InputColumnId == columnId);

            if (columnSettings != null)
            {
                // The existing settings keep their pivot key value; only the measure reference
                // changes.
                columnSettings.MeasureColumn = new UnpivotMeasureColumnReference(measureColumn.OutputColumnId, measureColumn.Name.Display);
            }
            else
            {
                var valueColumn = unpivotStep.InputSchema[columnId];
                // For example, an input column shown as "Q1 Sales" gets the pivot key value "Q1
                // Sales".
                var valueColumnDisplayName = (string)valueColumn.Name.Display;
                unpivotStep.UnpivotSettings.AddUnpivot(new UnpivotColumnSettings(
                                                   columnId, 
                                                   new UnpivotMeasureColumnReference(measureColumn.OutputColumnId, measureColumn.Name.Display), 
                                                   new PivotKeyValue(valueColumnDisplayName)));
            }
        }
    }
}
