/*
 * Wraps a CalculationTemplateSettings and presents it in hydrated form. Plain properties read and
 * write straight through to the wrapped object. Settings and pipeline references are converted on
 * each access through the injected hydrater and reference factory. Lookups by key work on the
 * hydrated settings. UpdateColumnReferences rewrites column settings in the wrapped object itself,
 * so the change is visible to anything else holding that object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.CalculationTemplates;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

public class HydratedCalculationTemplateSettings : IHydratedCalculationTemplateSettings
{
    /// <summary>
    /// Held by reference, so every setter below mutates this same instance.
    /// </summary>
    private readonly CalculationTemplateSettings _settings;
    private IPipelineReferenceFactory _pipelineReferenceFactory;
    private ICalculationTemplateSettingHydrater _settingHydrater;
    private ICalculationTemplates _calculationTemplates;

    public HydratedCalculationTemplateSettings(
        CalculationTemplateSettings settings, 
        IPipelineReferenceFactory pipelineReferenceFactory, 
        ICalculationTemplateSettingHydrater settingHydrater,
        ICalculationTemplates calculationTemplates)
    {
        _settings = settings;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _settingHydrater = settingHydrater;
        _calculationTemplates = calculationTemplates;
    }

    public ColumnId OutputColumnId => _settings.OutputColumnId;

    public IDatabaseObjectName Name
    {
        get => _settings.Name;
        set => _settings.Name = value;
    }

    public DataType DetectedDataType
    {
        get => _settings.DetectedDataType;
        set => _settings.DetectedDataType = value;
    }

    public DataType DataTypeOverride
    {
        get => _settings.DataTypeOverride;
        set => _settings.DataTypeOverride = value;
    }

    public CalculationStatus Status
    {
        get => _settings.Status;
        set => _settings.Status = value;
    }

    public ColumnId ParentColumnId => _settings.ParentColumnId;

    public bool AnalyticsPopulated
    {
        get => _settings.AnalyticsPopulated;
        set => _settings.AnalyticsPopulated = value;
    }


    public DataType FinalDataType => _settings.FinalDataType();
    /// <summary>
    /// Built anew on every read: template references are resolved against _calculationTemplates,
    /// then each one is wrapped by the factory into a new list.
    /// </summary>
    public IReadOnlyList<IPipelineReference> Dependencies => _settings.PipelineReferences(_calculationTemplates).Select(_pipelineReferenceFactory.CreatePipelineReference).ToList();
    public IReadOnlyList<IPipelineReference> CteQueryReferences => _settings.CteQueryReferences(_calculationTemplates).Select(_pipelineReferenceFactory.CreatePipelineReference).ToList();
    public CalculationTemplateId TemplateId => _settings.TemplateId;

    /// <summary>
    /// Lazy and not cached, so each enumeration calls Hydrate again for every setting.
    /// </summary>
    public IEnumerable<IHydratedCalculationTemplateSetting> Settings => _settings.Settings.Select(_settingHydrater.Hydrate);

    /// <summary>
    /// Mirrors the extension on CalculationTemplateSettings but works over hydrated settings. First
    /// throws when no setting of type T has the key. A group id only reaches the groups of
    /// top-level array settings.
    /// </summary>
    public T GetSetting<T>(string settingKey, Guid? groupId) where T : IHydratedCalculationTemplateSetting
    {
        if (groupId is null)
        {
            return Settings
                .OfType<T>()
                .First(s => s.Key == settingKey);
        }

        return Settings
            .SelectMany(GetGroups)
            .Where(g => g.Id == groupId)
            .Flatten()
            .OfType<T>()
            .First(f => f.Key == settingKey);
    }

    /// <summary>
    /// Every column setting, including those inside array groups at any depth, has each referenced
    /// column replaced by its latest reference in preCalculationSchema. The wrapped settings are
    /// changed in place.
    /// </summary>
    public void UpdateColumnReferences(IPipelineTableSchema preCalculationSchema)
    {
        _settings.Settings
            .SelectMany(GetColumns)
            .ForEach(setting => setting.Value = setting.Value.Select(c => c.GetLatestReference(preCalculationSchema)));
    }

    /// <summary>
    /// As in the extension class, only array settings contribute groups.
    /// </summary>
    static IEnumerable<HydratedCalculationTemplateSettingGroup> GetGroups(IHydratedCalculationTemplateSetting setting)
    {
        return setting.Match<IEnumerable<HydratedCalculationTemplateSettingGroup>>(
            expression => Array.Empty<HydratedCalculationTemplateSettingGroup>(),
            parameter => Array.Empty<HydratedCalculationTemplateSettingGroup>(),
            column => Array.Empty<HydratedCalculationTemplateSettingGroup>(),
            @enum => Array.Empty<HydratedCalculationTemplateSettingGroup>(),
            array => array.Groups
        );
    }


    /// <summary>
    /// Recurses through array groups, so columns in nested arrays are found too. A column setting
    /// yields itself, and the other kinds yield nothing.
    /// </summary>
    internal static IEnumerable<CalculationTemplateColumnSetting> GetColumns(ICalculationTemplateSetting setting)
    {
        return setting.Match<IEnumerable<CalculationTemplateColumnSetting>>(
            expression => Array.Empty<CalculationTemplateColumnSetting>(),
            parameter => Array.Empty<CalculationTemplateColumnSetting>(),
            column => [column],
            @enum => Array.Empty<CalculationTemplateColumnSetting>(),
            array => array.Groups
                .SelectMany(g => g.Settings)
                .SelectMany(GetColumns)
        );
    }
}
