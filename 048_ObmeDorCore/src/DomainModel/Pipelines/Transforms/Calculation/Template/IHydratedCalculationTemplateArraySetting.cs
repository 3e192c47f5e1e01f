/*
 * Template setting made of groups. It exposes the hydrated groups, adds a group from a stored
 * group state and removes a group by its guid.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
    public interface IHydratedCalculationTemplateArraySetting : IHydratedCalculationTemplateSetting
    {
        IEnumerable<HydratedCalculationTemplateSettingGroup> Groups { get; }

        void AddGroup(CalculationTemplateSettingGroup state);

        void RemoveGroup(Guid groupId);
    }
}
