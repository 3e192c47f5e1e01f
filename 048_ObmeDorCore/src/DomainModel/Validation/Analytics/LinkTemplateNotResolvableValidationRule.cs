/*
 * Reports an error when the parameter named by an enabled link attribute's LinkTemplate cannot be
 * resolved by the injected parameter resolver. A column that relies on CustomLinkTemplate alone
 * has no LinkTemplate and gets no verdict here.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using System;

    using ObmeDor.Core.Analytics;
    using ObmeDor.Core.DomainModel.Parameters;

    internal class LinkTemplateNotResolvableValidationRule : IValidationRule
    {
        private readonly IParameterResolver _parameterResolver;

        public LinkTemplateNotResolvableValidationRule(IValidationContext validationContext, IParameterResolver parameterResolver)
        {
            this._parameterResolver = parameterResolver;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LinkTemplateNotResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)this.ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            // One pattern binds both the analytics and the template parameter name; the column
            // must be an enabled Link attribute with a LinkTemplate set.
            if (this.ValidationContext.ColumnWithAnalytics.AttributeAnalytics is not { Enabled: true, ReportingType: ReportingType.Link } attributeAnalytics || attributeAnalytics.LinkTemplate is not { } templateParameterName)
            {
                return (bool?)null;
            }

            // The first Match branch receives a resolved result and yields true, and the
            // parameterless second branch covers the no-result case and yields false.
            var resolveResult = this._parameterResolver.Resolve(templateParameterName);
            return resolveResult.Match(
                _ => true,
                () => false);
        }
    }
}
