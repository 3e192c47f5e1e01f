using System.Collections.Generic;

namespace ObmeDor.SummaryModel
{
    // Summaries of calculated columns and their template settings, built by 048's
    // CalculationSettingSummaryProvider.

    public record CalculationTemplateSummary(
        string TemplateContents,
        IReadOnlyList<ICalculationTemplateSettingSummary> Settings,
        CreatingOutputColumnSettingSummary Common)
        : ICalculationSettingSummary;

    public record SqlExpressionCalculationSettingSummary(
        IReadOnlyList<ParameterSettingSummary> Parameters,
        string Expression,
        CreatingOutputColumnSettingSummary Common)
        : ICalculationSettingSummary;

    public record TimeZoneConversionSettingSummary(
        string InputColumnId,
        string SourceTimeZoneId,
        string TargetTimeZoneId,
        CreatingOutputColumnSettingSummary Common)
        : ICalculationSettingSummary;

    public record ArrayCalculationTemplateSettingSummary(string Key, IReadOnlyList<IReadOnlyList<ICalculationTemplateSettingSummary>> Groups)
        : ICalculationTemplateSettingSummary;

    public record ColumnCalculationTemplateSettingSummary(string Key, string ColumnId)
        : ICalculationTemplateSettingSummary;

    public record EnumCalculationTemplateSettingSummary(string Key, string Value)
        : ICalculationTemplateSettingSummary;

    public record ExpressionCalculationTemplateSettingSummary(
        string Key,
        string Expression,
        IReadOnlyList<string> Tokens,
        IReadOnlyList<ParameterSettingSummary> Parameters)
        : ICalculationTemplateSettingSummary;

    public record ParameterCalculationTemplateSettingSummary(string Key, ParameterSettingSummary Parameter)
        : ICalculationTemplateSettingSummary;
}
