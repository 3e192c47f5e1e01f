/*
 * Base for commands that change one setting of a calculation template column. The caller sets
 * StepId and ColumnId, and Execute runs the subclass's UpdateSetting inside the validation runner.
 * UpdateSetting then uses FindInGroup to reach the setting it edits. Revert throws
 * NotSupportedException.
 */
using System;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;


namespace ObmeDor.UI.Commands.Pipeline.Calculation
{
    public abstract class CalculationTemplateSetSettingCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;

        protected abstract void UpdateSetting();

        protected CalculationTemplateSetSettingCommand(IValidationRunner validationRunner, IPipeline pipeline)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
        }

        public Guid StepId { get; set; }

        public string ColumnId { get; set; }

        public void Execute()
        {
            _validationRunner
                .RunAndValidate(UpdateSetting);
        }

        public void Revert()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Walks from the pipeline step to the column's template settings and then to the setting
        /// of type T under settingKey. Because groupId is nullable, a setting can be asked for with
        /// or without a group. StepId and ColumnId must be set before this runs, since both are
        /// read here.
        /// </summary>
        protected T FindInGroup<T>(Guid? groupId, string settingKey) where T : IHydratedCalculationTemplateSetting
        {
            var step = _pipeline[StepId];
            var columnId = new ColumnId(ColumnId);

            return step.CalculationTransformSettings
                       .GetColumnSettings<IHydratedCalculationTemplateSettings>(columnId)
                       .GetSetting<T>(settingKey, groupId);
        }
    }
}
