using System.Collections.Generic;
using ObmeDor.CalculationTemplates;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
    public interface ICalculationTemplateSettingsFactory
    {
        /// <summary>
        /// Creates the default settings for a template.
        /// </summary>
        IEnumerable<ICalculationTemplateSetting> CreateFor(CalculationTemplateId templateId);

        /// <summary>
        /// Creates an instance of a group for a calculation setting based upon the supplied template. This is used when
        /// a user adds a new group to an array setting.
        /// </summary>
        /// <param name="templateId">The id of the template the setting is for.</param>
        /// <param name="settingKey">The key of the setting to create a group for.</param>
        /// <returns>The created group.</returns>
        CalculationTemplateSettingGroup CreateSettingGroup(CalculationTemplateId templateId, string settingKey);
    }
}
