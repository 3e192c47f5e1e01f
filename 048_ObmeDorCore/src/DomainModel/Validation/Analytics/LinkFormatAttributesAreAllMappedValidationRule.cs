/*
 * Checks that every token in a link attribute's resolved template has an entry in the column's
 * LinkFormatAttributes. Validate returns null unless the attribute analytics exist, are enabled
 * and use ReportingType.Link. It also returns null unless the template resolver, given those
 * analytics and the parameter resolver, yields a non-null template. Unlike the attribute rules
 * above, it checks neither dimension analytics nor the semantic layer type.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ObmeDor.Core.Analytics;
    using ObmeDor.Core.DomainModel.Parameters;

    internal class LinkFormatAttributesAreAllMappedValidationRule : IValidationRule
    {
        private readonly ILinkTemplateResolver _templateResolver;
        private readonly IParameterResolver _parameterResolver;

        public LinkFormatAttributesAreAllMappedValidationRule(IValidationContext validationContext, ILinkTemplateResolver linkTemplateResolver, IParameterResolver parameterResolver)
        {
            this._templateResolver = linkTemplateResolver;
            this._parameterResolver = parameterResolver;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LinkFormatAttributesAreAllMapped;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)this.ValidationContext.ColumnWithAnalytics.Name.Display, this.ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            var column = this.ValidationContext.ColumnWithAnalytics;
            if (column.AttributeAnalytics is not { Enabled: true, ReportingType: ReportingType.Link } || this._templateResolver.Resolve(column.AttributeAnalytics, this._parameterResolver) is not { } template)
            {
                return (bool?)null;
            }

            IReadOnlyList<string> tokens = NamedLinkTemplateConverter.ExtractTokens(template);
            var mapped = column.AttributeAnalytics.LinkFormatAttributes.Keys.ToHashSet();
            // Keys are matched by the hash set's default equality. Example: tokens id and region
            // with only id mapped gives false, and a template with no tokens gives true.
            return tokens.All(mapped.Contains);
        }
    }
}
