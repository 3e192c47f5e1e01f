/*
 * Stores a calculation column's chosen template and its setting values. It looks up one setting by
 * key, either among the top-level settings or inside the groups of array settings that carry a
 * given group id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

public partial class CalculationTemplateSettings : ICalculationSettings
{
    /// <summary>
    /// New settings start as Untested, and the remaining constructor arguments are passed as null
    /// or false.
    /// </summary>
    public CalculationTemplateSettings(ColumnId id, IDatabaseObjectName name, CalculationTemplateId templateId, IReadOnlyList<ICalculationTemplateSetting> settings)
        : this(id, name, templateId, settings, CalculationStatus.Untested, null, null, false, null)
    {
    }

    public CalculationTemplateId TemplateId { get; set; }
    public IReadOnlyList<ICalculationTemplateSetting> Settings { get; set; }
    public ColumnId OutputColumnId { get; }
    public IDatabaseObjectName Name { get; set; }
    public CalculationStatus Status { get; set; }
    public DataType DetectedDataType { get; set; }
    public DataType DataTypeOverride { get; set; }
    public ColumnId ParentColumnId { get; set; }
    public bool AnalyticsPopulated { get; set; }
}

public static class CalculationTemplateSettingsExtensions
{
    /// <summary>
    /// Returns the first setting of type T whose key matches. First throws
    /// InvalidOperationException when nothing matches, so callers must know the key exists. With a
    /// group id, only the groups of top-level array settings are searched, so settings nested
    /// deeper are not found.
    /// </summary>
    public static T GetSetting<T>(this CalculationTemplateSettings templateSettings, string settingKey, Guid? groupId)
        where T : ICalculationTemplateSetting
    {
        if (groupId is null)
        {
            return templateSettings.Settings
                .OfType<T>()
                .First(s => s.Key == settingKey);
        }

        return templateSettings.Settings
            .SelectMany(GetGroups)
            .Where(g => g.Id == groupId)
            .Select(g => g.Settings)
            .Flatten()
            .OfType<T>()
            .First(f => f.Key == settingKey);
    }

    /// <summary>
    /// Only array settings own groups. Every other kind yields an empty sequence, so SelectMany
    /// skips it.
    /// </summary>
    static IEnumerable<CalculationTemplateSettingGroup> GetGroups(ICalculationTemplateSetting setting)
    {
        return setting.Match<IReadOnlyList<CalculationTemplateSettingGroup>>(
            expression => Array.Empty<CalculationTemplateSettingGroup>(),
            parameter => Array.Empty<CalculationTemplateSettingGroup>(),
            column => Array.Empty<CalculationTemplateSettingGroup>(),
            @enum => Array.Empty<CalculationTemplateSettingGroup>(),
            array => array.Groups
        );
    }
}
