/*
 * Builds the output schema of a common-output step from its stored settings. Every read of
 * HydratedSettings builds a new hydrater and hydrated settings, so nothing is cached between
 * calls. GetSchema matches on the hydrated template: one branch rebuilds the schema from mapped
 * and unmapped columns, the other returns the input schema as it is.
 */
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

/// <summary>
/// Registered as a single instance; it keeps no state and only wraps the settings and reference
/// hydrater in a new hydrated-settings object on each call.
/// </summary>
[SingleInstance(As = new[] { typeof(ICommonOutputTransformSettingsHydrater) })]
public class CommonOutputTransformSettingsHydrater : ICommonOutputTransformSettingsHydrater
{
    public IHydratedCommonOutputTransformSettings Hydrate(
        CommonOutputTransformSettingsState settings,
        ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater)
        => new HydratedCommonOutputTransformSettings(settings, templateReferenceHydrater);
}

public class CommonOutputSchemaTransform : ISchemaTransform
{
    private CommonOutputTransformSettingsState _settings;
    private ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;

    public CommonOutputSchemaTransform(
        CommonOutputTransformSettingsState settings,
        ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
    {
        _settings = settings;
        _templateReferenceHydrater = commonOutputStepTemplateReferenceHydrater;
    }

    public IReadOnlyList<MappedCommonOutputColumnSetting> MappedOutputColumns(IPipelineTableSchema inputSchema)
    {
        return HydratedSettings.MappedOutputColumns(inputSchema);
    }

    public IReadOnlyList<UnmappedCommonOutputColumnSetting> UnmappedOutputColumns(IPipelineTableSchema inputSchema)
    {
        return HydratedSettings.UnmappedOutputColumns(inputSchema);
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        // The rebuilt schema keeps every input column in input order, each renamed and retyped
        // where a mapped setting targets it, and then appends the unmapped columns.
        return HydratedSettings.Template.Match(
             _ => new PipelineTableSchema(MappedColumns(inputSchema).Concat(UnmappedColumns(inputSchema))),
             inputSchema);
    }

    private IEnumerable<IColumn> MappedColumns(IPipelineTableSchema inputSchema)
    {
        IReadOnlyList<MappedCommonOutputColumnSetting> mappedCommonOutputColumnSettings = MappedOutputColumns(inputSchema);
        // Each input column is matched by id against the mapped settings; FirstOrDefault means the
        // first setting wins on duplicate ids, and no match yields null.
        return from ic in inputSchema.Columns
               let outputColumn = mappedCommonOutputColumnSettings
                    .FirstOrDefault(oc => oc.OutputColumnId == ic.Id)
               select GenerateOutputColumn(ic, outputColumn);
    }

    private IEnumerable<IColumn> UnmappedColumns(IPipelineTableSchema inputSchema)
    {
        IReadOnlyList<UnmappedCommonOutputColumnSetting> unmappedOutputColumns = UnmappedOutputColumns(inputSchema);
        return from c in unmappedOutputColumns
               select new Column(c.OutputColumnId, c.Name, c.DataType);
    }

    private static IColumn GenerateOutputColumn(IColumn inputColumn, MappedCommonOutputColumnSetting outputColumn)
    {
        // A null setting means nothing targets this input column, so it passes through with its
        // own name and type.
        if (outputColumn == null)
        {
            return inputColumn;
        }
        // Keeps the input column's id so the column stays identified, but takes the name and data
        // type from the setting.
        IColumn outputColumnResult = new Column(
            inputColumn.Id,
            outputColumn.Name,
            outputColumn.DataType);
        return outputColumnResult;
    }

    /// <summary>
    /// Rebuilt on every access, so one GetSchema call hydrates once for the template and once more
    /// for each column list it reads.
    /// </summary>
    private IHydratedCommonOutputTransformSettings HydratedSettings => new CommonOutputTransformSettingsHydrater().Hydrate(_settings, _templateReferenceHydrater);
}
