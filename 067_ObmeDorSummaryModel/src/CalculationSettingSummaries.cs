/*
 * Immutable records that summarize calculated-column settings: a template, a SQL expression or a
 * time-zone conversion. All three carry the Common output-column summary. A template's settings
 * form a tree, because an array setting holds groups of further settings. Records compare by
 * value, but list members compare by reference.
 */
using System.Collections.Generic;

namespace ObmeDor.SummaryModel
{
    // Summaries of calculated columns and their template settings, built by 048's
    // CalculationSettingSummaryProvider.

    // Not positional: the provider passes the arguments by their camel-case names.
    public record CalculationTemplateSummary : ICalculationSettingSummary
    {
        /// <summary>
        /// Besides this constructor, the init properties let object initializers and
        /// with-expressions set or replace each value.
        /// </summary>
        public CalculationTemplateSummary(string templateContents, IReadOnlyList<ICalculationTemplateSettingSummary> settings,
            CreatingOutputColumnSettingSummary common)
        {
            TemplateContents = templateContents;
            Settings = settings;
            Common = common;
        }

        public string TemplateContents { get; init; }
        public IReadOnlyList<ICalculationTemplateSettingSummary> Settings { get; init; }
        public CreatingOutputColumnSettingSummary Common { get; init; }
    }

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

    /// <summary>
    /// Each inner list is one group of nested settings, and a group may contain further array
    /// settings.
    /// </summary>
    public record ArrayCalculationTemplateSettingSummary(string Key, IReadOnlyList<IReadOnlyList<ICalculationTemplateSettingSummary>> Groups)
        : ICalculationTemplateSettingSummary;

    public record ColumnCalculationTemplateSettingSummary(string Key, string ColumnId)
        : ICalculationTemplateSettingSummary;

    public record EnumCalculationTemplateSettingSummary(string Key, string Value)
        : ICalculationTemplateSettingSummary;

    /// <summary>
    /// Tokens and Parameters sit alongside the raw expression text.
    /// </summary>
    public record ExpressionCalculationTemplateSettingSummary(
        string Key,
        string Expression,
        IReadOnlyList<string> Tokens,
        IReadOnlyList<ParameterSettingSummary> Parameters)
        : ICalculationTemplateSettingSummary;

    public record ParameterCalculationTemplateSettingSummary(string Key, ParameterSettingSummary Parameter)
        : ICalculationTemplateSettingSummary;
}
