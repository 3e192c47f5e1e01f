/*
 * Removes one group, identified by GroupId, from an array-valued setting of a calculation template
 * column. The caller sets StepId, ColumnId, SettingKey and GroupId before Execute, which runs the
 * removal inside the validation runner. Revert throws NotSupportedException.
 */
using System;

using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;


namespace ObmeDor.UI.Commands.Pipeline.Calculation
{
    [UsedInTypeScript]
    public class CalculationTemplateRemoveSettingGroupCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;

        public CalculationTemplateRemoveSettingGroupCommand(IValidationRunner validationRunner, IPipeline pipeline)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
        }

        public Guid StepId { get; set; }

        public string ColumnId { get; set; }

        public string SettingKey { get; set; }

        public Guid GroupId { get; set; }

        public void Execute()
        {
            _validationRunner
                .RunAndValidate(InnerExecute);
        }

        public void Revert()
        {
            throw new NotSupportedException();
        }



        /// <summary>
        /// Follows the same path as the add command: step by StepId, column settings by ColumnId,
        /// then the array setting under SettingKey. What happens when GroupId matches no group is
        /// decided by RemoveGroup.
        /// </summary>
        private void InnerExecute()
        {
            var columnSettings = _pipeline[StepId].CalculationTransformSettings.GetColumnSettings<IHydratedCalculationTemplateSettings>(new ColumnId(ColumnId));
            var setting = columnSettings.GetSetting<IHydratedCalculationTemplateArraySetting>(SettingKey);
            setting.RemoveGroup(GroupId);
        }
    }
}
