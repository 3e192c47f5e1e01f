using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class CalendarHierarchyLevelAttributeReportingTypeValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;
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
        /// _columnName is set only inside Validate once the column is found. The null-forgiving
        /// operator relies on the message being built only after Validate has returned false.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_columnName!);

        /// <summary>
        /// Null means the rule does not apply: dimension or hierarchy disabled, column missing, or
        /// attribute analytics disabled. The missing column itself is reported by the
        /// column-missing rule.
        /// </summary>
        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled || !ValidationContext.HierarchyAnalytics.Enabled)
            {
                return null;
            }

            var attributeId = ValidationContext.HierarchyLevel.AttributeId;
            var column = _schema[attributeId];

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

            // Raises a warning, not an error. A calendar level whose attribute has a non-date
            // reporting type still builds.
            return IsReportingTypeForDate(attributeAnalytics.ReportingType);
        }

        /// <summary>
        /// Date, time, calendar-part and date-key reporting types all count as date types. Any enum
        /// value not listed, including one added later, gives false.
        /// </summary>
        private static bool IsReportingTypeForDate(Analytics.ReportingType reportingType)
        {
            return reportingType switch
            {
                Analytics.ReportingType.Date or
                Analytics.ReportingType.DateTime or
                Analytics.ReportingType.Month or
                Analytics.ReportingType.MonthName or
                Analytics.ReportingType.Year or
                Analytics.ReportingType.Quarter or
                Analytics.ReportingType.QuarterName or
                Analytics.ReportingType.DateString or
                Analytics.ReportingType.DayOfMonth or
                Analytics.ReportingType.Time or
                Analytics.ReportingType.TimeString or
                Analytics.ReportingType.DayOfWeek or
                Analytics.ReportingType.WeekNumber or
                Analytics.ReportingType.WeekOfYear or
                Analytics.ReportingType.MonthOfQuarter or
                Analytics.ReportingType.MonthOfYear or
                Analytics.ReportingType.DateKey => true,
                _ => false,
            };
        }
    }
}
