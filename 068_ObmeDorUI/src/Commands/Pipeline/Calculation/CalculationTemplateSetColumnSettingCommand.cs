/*
 * Sets a column-valued template setting inside a group to a column chosen from the step's
 * pre-calculation schema. It uses the lookup and validation flow of
 * CalculationTemplateSetSettingCommand.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.UI.Models.Pipeline.Calculations;
using ObmeDor.UICommon.Validation;


namespace ObmeDor.UI.Commands.Pipeline.Calculation
{
    [UsedInTypeScript]
    public class CalculationTemplateSetColumnSettingCommand : CalculationTemplateSetSettingCommand
    {
        /// <summary>
        /// A separate reference is kept here because the base class holds its pipeline privately.
        /// </summary>
        private readonly IPipeline _pipeline;

        public CalculationTemplateSetColumnSettingCommand(IValidationRunner validationRunner, IPipeline pipeline)
            : base(validationRunner, pipeline)
        {
            _pipeline = pipeline;
        }

        public ColumnCalculationTemplateSettingViewModel Setting { get; set; }

        protected override void UpdateSetting()
        {
            var column = FindInGroup<CalculationTemplateColumnSetting>(Setting.GroupId, Setting.Key);
            // The column is looked up by Setting.ColumnId in the schema as it stands before the
            // calculation. The optional result is then mapped through Select into a
            // LocalColumnReference.
            var selectedColumn = MaybeEx.Maybe(Setting.ColumnId, id => _pipeline[StepId].GetPreCalculationSchema()[id]);

            column.Value = selectedColumn.Select<ILocalColumnReference>(c => new LocalColumnReference(c));
        }
    }
}
