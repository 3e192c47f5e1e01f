/*
 * Reports an error when an enabled link attribute has neither a LinkTemplate parameter nor a
 * non-empty CustomLinkTemplate.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using System;

    using ObmeDor.Core.Analytics;
    using Pelvazo.Text;

    internal class LinkTemplateMissingValidationRule : IValidationRule
    {
        public LinkTemplateMissingValidationRule(IValidationContext validationContext)
        {
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LinkTemplateMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)this.ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            var column = this.ValidationContext.ColumnWithAnalytics;
            // Null AttributeAnalytics, disabled analytics, or any reporting type other than Link
            // fails the property pattern and gives no verdict.
            if (column.AttributeAnalytics is not { Enabled: true, ReportingType: ReportingType.Link })
            {
                return (bool?)null;
            }

            // Either source is enough: a set LinkTemplate passes even with an empty custom
            // template, and a non-empty custom template passes with no LinkTemplate.
            return column.AttributeAnalytics.LinkTemplate != null || column.AttributeAnalytics.CustomLinkTemplate.IsNotEmpty();
        }
    }
}
