/*
 * Checks, as a warning rather than an error, that a hierarchy level's attribute in a date pipeline
 * is given a date- or time-like reporting type. Validate returns null when dimension analytics,
 * the hierarchy, or the attribute's own analytics are switched off, or when the level's column is
 * absent from the schema. Otherwise it passes or fails on the reporting type. Validate also
 * records the column's display name, which MessageArguments later reads.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class CalendarHierarchyLevelAttributeReportingTypeValidationRule : IValidationRule
    {
        /// <summary>
        /// Table schema used to resolve the level's attribute id to a column.
        /// </summary>
        private IPipelineTableSchema _schema;
        /// <summary>
        /// Filled by Validate once the column is found; stays null if Validate returns before that
        /// point.
        /// </summary>
        private string? _columnName;

        public CalendarHierarchyLevelAttributeReportingTypeValidationRule(IValidationContext validationContext, IPipelineTableSchema pipelineTableSchema)
        {
            _schema = pipelineTableSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.CalendarHierarchyAttributeNonDateReportingType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        /// <summary>
        /// Only meaningful after Validate has run past the column lookup, since _columnName is set
        /// there.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_columnName!);

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled || !ValidationContext.HierarchyAnalytics.Enabled)
            {
                return null;
            }

            var attributeId = ValidationContext.HierarchyLevel.AttributeId;
            var column = _schema[attributeId];

            // A missing column gives null here, not a failure;
            // HierarchyLevelColumnMissingValidationRule is the rule that fails for that case.
            if (column == null)
            {
                return null;
            }

            _columnName = column.Name.Display!;

            var columnAnalytics = ValidationContext.Pipeline.Analytics[attributeId];
            var attributeAnalytics = columnAnalytics.AttributeAnalytics;

            if (!attributeAnalytics.Enabled)
            {
                return null;
            }

            // For example, Quarters or DayOfWeek passes, while any value not in the list below
            // returns false and raises the warning.
            return IsReportingTypeForDate(attributeAnalytics.ReportingType);
        }

        /// <summary>
        /// Returns true only for the seventeen reporting types listed in the switch; every other
        /// value falls to the discard arm and returns false.
        /// </summary>
        private static bool IsReportingTypeForDate(ObmeDor.Core.Analytics.ReportingType reportingType)
        {
            return reportingType switch
            {
                ObmeDor.Core.Analytics.ReportingType.Date or
                ObmeDor.Core.Analytics.ReportingType.DateTime or
                ObmeDor.Core.Analytics.ReportingType.Months or
                ObmeDor.Core.Analytics.ReportingType.MonthName or
                ObmeDor.Core.Analytics.ReportingType.Years or
                ObmeDor.Core.Analytics.ReportingType.Quarters or
                ObmeDor.Core.Analytics.ReportingType.QuarterName or
                ObmeDor.Core.Analytics.ReportingType.DateString or
                ObmeDor.Core.Analytics.ReportingType.DayOfMonth or
                ObmeDor.Core.Analytics.ReportingType.Time or
                ObmeDor.Core.Analytics.ReportingType.TimeString or
                ObmeDor.Core.Analytics.ReportingType.DayOfWeek or
                ObmeDor.Core.Analytics.ReportingType.Weeks or
                ObmeDor.Core.Analytics.ReportingType.WeekOfYear or
                ObmeDor.Core.Analytics.ReportingType.MonthOfQuarter or
                ObmeDor.Core.Analytics.ReportingType.MonthOfYear or
                ObmeDor.Core.Analytics.ReportingType.DateKey => true,
                _ => false,
            };
        }
    }
}
