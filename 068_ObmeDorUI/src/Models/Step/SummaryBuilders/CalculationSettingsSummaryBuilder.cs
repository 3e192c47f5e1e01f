/*
 * Turns a calculation column's settings into summary nodes for display. The public Build
 * dispatches on the settings variant to one of three private overloads: SQL expression, time zone
 * conversion, or template-based calculation. Each overload first yields a calculation-type
 * property and then an indented block of details. Template details come from the template's
 * metadata, looked up by id, and each stored setting is handed to the injected template setting
 * builder.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.CalculationTemplates;
using ObmeDor.CalculationTemplates.Metadata;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.UI.Models.Pipeline.Calculations;
using Pelvazo.Primitives;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    /// <summary>
    /// One shared instance serves every caller, so the builder keeps no per-call state beyond its
    /// injected services.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICalculationSettingsSummaryBuilder) })]
    public class CalculationSettingsSummaryBuilder : ICalculationSettingsSummaryBuilder
    {
        private readonly ICalculationTemplateTextProvider _templateTextProvider;
        private readonly ICalculationTemplates _calculationTemplates;
        private readonly ICalculationTemplateSettingSummaryBuilder _templateSettingSummaryBuilder;

        public CalculationSettingsSummaryBuilder(
            ICalculationTemplateTextProvider templateTextProvider, 
            ICalculationTemplates calculationTemplates, 
            ICalculationTemplateSettingSummaryBuilder templateSettingSummaryBuilder)
        {
            _templateTextProvider = templateTextProvider;
            _calculationTemplates = calculationTemplates;
            _templateSettingSummaryBuilder = templateSettingSummaryBuilder;
        }

        public IEnumerable<ISummaryNode> Build(ICalculationSettings columnSettings)
        {
            // Match takes one handler per settings variant, and each argument binds to the
            // overload whose parameter type fits, so the static and instance overloads below are
            // chosen by type.
            return columnSettings.Match(
                Build,
                Build,
                Build);
        }

        private static IEnumerable<ISummaryNode> Build(SqlExpressionCalculationSettings columnSettings)
        {
            yield return new PropertyNode(ObmeDor.UI.Client.PipelineResource.Calculations.EditCalculationText.CalculationType, new[] { new ValueNode(Pipeline.Calculations.CalculationType.SqlExpression.GetLocalized()) });

            // Each dependency becomes $Name$, and its position in the list is its placeholder
            // index: an expression "{0} + {1}" with dependencies A and B is shown as "$A$ + $B$".
            IEnumerable<string> inputs = GetDependencyNamesFormatted(columnSettings.Dependencies);

            yield return new IndentedNode(new[] { new PropertyNode(ObmeDor.UI.Localization.ColumnText.Tab_Calculation, new[] { new StringNode(string.Format(columnSettings.Expression, inputs.ToArray())) }) });
        }

        private static IEnumerable<ISummaryNode> Build(TimeZoneConversionSettings columnSettings)
        {
            yield return new PropertyNode(ObmeDor.UI.Client.PipelineResource.Calculations.EditCalculationText.CalculationType, new[] { new ValueNode(Pipeline.Calculations.CalculationType.TimeZoneConversion.GetLocalized()) });

            // The source and target zones each go through their own Match, because the source may
            // also come from the input column while the target may not. A missing input column
            // shows as an empty string.
            yield return new IndentedNode(new ISummaryNode[] { 
                new PropertyNode(ObmeDor.UI.Client.PipelineResource.Calculations.TimeZoneConversionCalculationText.InputColumn, new[] { new StringNode(columnSettings.InputColumn?.Name ?? string.Empty) }), 
                new PropertyNode(ObmeDor.UI.Client.PipelineResource.Calculations.TimeZoneConversionCalculationText.SourceTimeZone, new[] { GetSourceTimeZone(columnSettings) }), 
                new PropertyNode(ObmeDor.UI.Client.PipelineResource.Calculations.TimeZoneConversionCalculationText.TargetTimeZone, new[] { GetTargetTimeZone(columnSettings) }) 
            });
        }

        private IEnumerable<ISummaryNode> Build(CalculationTemplateSettings columnSettings)
        {
            // Metadata may be null; the type then reads "Unknown" and no detail block follows.
            CalculationTemplateMetadataModel? metadata = _calculationTemplates.GetMetadata(columnSettings.TemplateId);

            // "Unknown" is used whenever the chained lookup ends in null.
            yield return new PropertyNode(ObmeDor.UI.Client.PipelineResource.Calculations.EditCalculationText.CalculationType, new[] { new ValueNode(metadata.Safe(m => _templateTextProvider.Get(m.NameLabelKey)) ?? "Unknown") });

            if (metadata is not null)
            {
                yield return new IndentedNode(columnSettings.Settings.SelectMany(s => GetTemplateSettingSummary(s, metadata)).ToArray());
            }
        }

        private IEnumerable<ISummaryNode> GetTemplateSettingSummary(
            ICalculationTemplateSetting setting,
            CalculationTemplateMetadataModel metadata
        )
        {
            // First throws InvalidOperationException when the template's metadata has no setting
            // with this key, which aborts the whole summary.
            return _templateSettingSummaryBuilder.Build(setting, metadata.Settings.First(m => m.Key == setting.Key));
        }

        private static IEnumerable<string> GetDependencyNamesFormatted(List<Core.DomainModel.Pipelines.IPipelineReferenceState> dependencies)
        {
            return dependencies.Select(d => $"${d.Name}$");
        }

        private static ISummaryNode GetSourceTimeZone(TimeZoneConversionSettings columnSettings)
        {
            // There are three cases. A zone read from the input column shows a localized label
            // rather than the column name; a zone from a parameter shows in parameter template
            // syntax; a fixed zone id shows as is.
            return columnSettings.SourceTimeZoneId.Match(
                column => new ValueNode(CalculationTimeZoneSource.InputColumn.GetLocalized()), 
                parameter => new ValueNode(new ObmeDor.Core.Relational.Query.ParameterToken(parameter, null).ToTemplateString()), 
                timeZone => new ValueNode((TypedString)timeZone));
        }

        private static ISummaryNode GetTargetTimeZone(TimeZoneConversionSettings columnSettings)
        {
            return columnSettings.TargetTimeZoneId.Match(
                parameter => new ValueNode(new ObmeDor.Core.Relational.Query.ParameterToken(parameter, null).ToTemplateString()), 
                timeZone => new ValueNode((TypedString)timeZone));
        }
    }
}
