/*
 * Checks that the cube attribute name generated for a column is unique, ignoring case, among all
 * the pipeline's attribute and hierarchy names. The generator turns the column into its sanitized
 * dimension attribute name. HasNameClash then counts that name across the names from both
 * providers. The same generated name is also the first message argument, followed by the column's
 * display name.
 */
using System;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class AttributeNamesUniqueValidationRule : IValidationRule
    {
        private readonly IPipelineAttributeNamesProvider _attributeNamesProvider;
        private readonly IPipelineHierarchyNamesProvider _hierarchyNamesProvider;
        private readonly ISanitizingCubeIdentifiersGenerator _cubeIdentifiersGenerator;

        public AttributeNamesUniqueValidationRule(IValidationContext validationContext,
                                                  IPipelineAttributeNamesProvider attributeNamesProvider,
                                                  IPipelineHierarchyNamesProvider hierarchyNamesProvider,
                                                  ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator)
        {
            _attributeNamesProvider = attributeNamesProvider;
            _hierarchyNamesProvider = hierarchyNamesProvider;
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.DuplicateAttributeNames;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_cubeIdentifiersGenerator.GenerateDimensionAttributeName(ValidationContext.ColumnWithAnalytics))
                                                      .Add(ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            var pipeline = ValidationContext.Pipeline;
            var columnWithAnalytics = ValidationContext.ColumnWithAnalytics;

            // Skipped with null unless dimension analytics and the column's attribute analytics
            // are both enabled.
            if (AnalyticsDisabled(pipeline, columnWithAnalytics)) return null;

            return !HasNameClash(_cubeIdentifiersGenerator.GenerateDimensionAttributeName(columnWithAnalytics));
        }

        private static bool AnalyticsDisabled(Pipelines.IPipeline pipeline, IColumnWithAnalytics column)
        {
            return !pipeline.Analytics.DimensionEnabled || !column.AttributeAnalytics.Enabled;
        }

        private bool HasNameClash(string attributeName)
        {
            // Attribute names and hierarchy names are pooled together, so an attribute whose name
            // matches a hierarchy name also fails.
            var allAttributeNames = _attributeNamesProvider.GetAttributeNames()
                                                            .Concat(_hierarchyNamesProvider.GetHierarchyNames());

            // Uses an ordinal, case-insensitive comparison, so "Region" and "region" count as the
            // same name.
            var matchingAttributeNameCount = allAttributeNames.Count(name => name.Equals(attributeName, StringComparison.OrdinalIgnoreCase));

            // The threshold of more than one lets a single match stand as the column's own name.
            // For example, the names Region, region and City give a count of 2 for Region, and the
            // rule fails.
            return matchingAttributeNameCount > 1;
        }
    }
}
