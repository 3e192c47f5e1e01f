/*
 * Adds a new group of settings to an array-valued setting of a calculation template column in one
 * pipeline step. The caller sets StepId, ColumnId and SettingKey, then calls Execute, which runs
 * the change inside the validation runner. Revert throws NotSupportedException.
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
    public class CalculationTemplateAddSettingGroupCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;
        private readonly ICalculationTemplateSettingsFactory _calculationTemplateSettingsFactory;

        public CalculationTemplateAddSettingGroupCommand(IValidationRunner validationRunner, IPipeline pipeline, ICalculationTemplateSettingsFactory calculationTemplateSettingsFactory)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
            _calculationTemplateSettingsFactory = calculationTemplateSettingsFactory;
        }

        public Guid StepId { get; set; }

        public string ColumnId { get; set; }

        public string SettingKey { get; set; }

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
        /// Resolves the step by StepId, wraps the ColumnId string in a ColumnId and reads the
        /// column's template settings. It then asks the factory for a fresh group built from the
        /// column's TemplateId and SettingKey, and appends that group to the array setting stored
        /// under the same key. SettingKey is therefore used twice, to shape the new group and to
        /// find the array it joins, so it must name an array setting.
        /// </summary>
        private void InnerExecute()
        {
            var columnSettings = _pipeline[StepId].CalculationTransformSettings.GetColumnSettings<IHydratedCalculationTemplateSettings>(new ColumnId(ColumnId));
            var group = _calculationTemplateSettingsFactory.CreateSettingGroup(columnSettings.TemplateId, SettingKey);

            var setting = columnSettings.GetSetting<IHydratedCalculationTemplateArraySetting>(SettingKey);
            setting.AddGroup(group);
        }
    }
}
