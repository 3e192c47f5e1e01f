/*
 * Turns hydrated calculation settings into summary objects by dispatching on the three kinds of
 * settings: SQL expression, time zone conversion and calculation template. Every summary also
 * carries the common output-column summary built by the creating-output-column provider. The
 * expression parameter resolver finds the parameters named inside SQL text, and the parameter
 * summary provider summarizes each one. Template settings are summarized recursively, because
 * array settings hold groups of nested settings.
 */
using System.Linq;

using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    [SingleInstance(As = new[] { typeof(ICalculationSettingSummaryProvider) })]
    public class CalculationSettingSummaryProvider : ICalculationSettingSummaryProvider
    {
        private readonly ParameterSettingSummaryProvider parameterSettingSummaryProvider;
        private readonly ISqlExpressionParametersResolver sqlExpressionParametersResolver;
        private readonly ICalculationTemplates calculationTemplates;
        private readonly CreatingOutputColumnSettingSummaryProvider creatingOutputColumnSettingSummaryProvider;

        public CalculationSettingSummaryProvider(ParameterSettingSummaryProvider parameterSettingSummaryProvider, ISqlExpressionParametersResolver sqlExpressionParametersResolver, ICalculationTemplates calculationTemplates, CreatingOutputColumnSettingSummaryProvider creatingOutputColumnSettingSummaryProvider)
        {
            this.parameterSettingSummaryProvider = parameterSettingSummaryProvider;
            this.sqlExpressionParametersResolver = sqlExpressionParametersResolver;
            this.calculationTemplates = calculationTemplates;
            this.creatingOutputColumnSettingSummaryProvider = creatingOutputColumnSettingSummaryProvider;
        }

        // Match calls the branch that fits the kind of settings. Only the time zone branch needs
        // the input schema, because a source zone taken from the input column is read from that
        // column's data type.
        public ICalculationSettingSummary SummarizeSettings(IHydratedCalculationSettings settings, IParameterResolver parameterResolver, IPipelineTableSchema inputSchema)
        {
            return settings.Match<ICalculationSettingSummary>(
                sqlExpression =>  SummarizeSettings(sqlExpression, parameterResolver),
                timeZoneConversion => SummarizeSettings(timeZoneConversion, parameterResolver, inputSchema),
                template => SummarizeSettings(template, parameterResolver));
        }

        // The summary keeps the raw expression text alongside the parameters found in it.
        private ICalculationSettingSummary SummarizeSettings(IHydratedSqlExpressionCalculationSettings settings, IParameterResolver parameterResolver)
        {
            var parameters = SummarizeParametersInExpression(settings.Expression, parameterResolver);
            var result = new SqlExpressionCalculationSettingSummary(parameters, settings.Expression, creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));

            return result;
        }

        // The input column id is null when no input column is set. OrNull turns an unresolved zone
        // into null, so a missing parameter gives a null id. The source side can still throw when
        // it falls back to a model time zone parameter that is missing (see GetReportingTimeZone).
        private ICalculationSettingSummary SummarizeSettings(IHydratedTimeZoneConversionSettings settings, IParameterResolver parameterResolver, IPipelineTableSchema inputSchema)
        {
            var result = new TimeZoneConversionSettingSummary(
                settings.InputColumn?.ColumnId?.Value,
                (string)settings.ResolveSourceTimeZoneId(inputSchema, parameterResolver).OrNull(),
                (string)settings.ResolveTargetTimeZoneId(parameterResolver).OrNull(),
                creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));

            return result;
        }

        // Template text is looked up by template id, and an unknown template gives an empty string
        // instead of an error. The template's settings are summarized in order by the per-setting
        // overload below.
        private ICalculationSettingSummary SummarizeSettings(IHydratedCalculationTemplateSettings settings, IParameterResolver parameterResolver)
        {
            var result = new CalculationTemplateSummary(
                templateContents: calculationTemplates.GetTemplate(settings.TemplateId)?.Value ?? string.Empty,
                settings: settings.Settings.Select(s => SummarizeSettings(s, parameterResolver)).ToList(),
                common: creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));

            return result;
        }

        // Expression settings record their token ids as strings and the parameters found in the
        // expression. Parameter settings resolve the named parameter and summarize it, or give
        // null when it does not resolve. Column settings keep the column id or null, and enum
        // settings copy their value. Array settings recurse into each group, keeping group and
        // item order.
        private ICalculationTemplateSettingSummary SummarizeSettings(IHydratedCalculationTemplateSetting setting, IParameterResolver parameterResolver)
        {
            var result = setting.Match<ICalculationTemplateSettingSummary>(
                expression => new ExpressionCalculationTemplateSettingSummary(expression.Key, expression.Expression, expression.Tokens.Select(t => t.Id.ToString()).ToList(), SummarizeParametersInExpression(expression.Expression, parameterResolver)),
                parameter => new ParameterCalculationTemplateSettingSummary(parameter.Key, parameter.Value.SelectMaybe(parameterResolver.Resolve).Select(this.parameterSettingSummaryProvider.SummarizeSettings).OrNull()),
                column => new ColumnCalculationTemplateSettingSummary(column.Key, column.Value.OrNull()?.ColumnId?.Value),
                @enum => new EnumCalculationTemplateSettingSummary(@enum.Key, @enum.Value),
                array => new ArrayCalculationTemplateSettingSummary(array.Key, array.Groups.Select(g => g.Select(s => SummarizeSettings(s, parameterResolver)).ToList()).ToList()));

            return result;
        }

        // Shared by SQL expression settings and template expression settings. Calling ToList
        // materializes the scan once, so the summary holds a fixed list.
        private System.Collections.Generic.IReadOnlyList<ParameterSettingSummary> SummarizeParametersInExpression(string expression, IParameterResolver parameterResolver)
        {
            var parameters = sqlExpressionParametersResolver.GetParameters(parameterResolver, expression).Select(p => this.parameterSettingSummaryProvider.SummarizeSettings(p)).ToList();
            return parameters;
        }
    }
}
