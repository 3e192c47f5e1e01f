/*
 * Read-only view model of a calculation built from a template: output column, step, template id
 * and the flat list of template setting view models, with Type always Template.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [UsedInTypeScript]
    public class TemplateCalculationSettingViewModel : ICalculationSettingViewModel
    {

        public TemplateCalculationSettingViewModel(Guid stepId, ColumnId id, CalculationTemplateId templateId, IEnumerable<ICalculationTemplateSettingViewModel> settings)
        {
            ColumnId = id.Value;
            StepId = stepId;
            // The explicit cast turns the template id into the plain string this view model
            // exposes.
            TemplateId = (string)templateId;
            // Settings is stored as given, and the factory passes a list it has already built.
            Settings = settings;
        }
        public CalculationType Type => CalculationType.Template;
        public string ColumnId { get; }
        public Guid StepId { get; }
        public string TemplateId { get; }
        public IEnumerable<ICalculationTemplateSettingViewModel> Settings { get; }
    }
}
