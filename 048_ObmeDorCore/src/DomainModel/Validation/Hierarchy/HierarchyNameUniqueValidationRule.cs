/*
 * Fails with an error when the generated name of an enabled hierarchy occurs more than once among
 * the pipeline's attribute names and hierarchy names combined. Matches ignore case. The name comes
 * from the cube identifiers generator, so the check uses that derived name rather than the
 * hierarchy's display name.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class HierarchyNameUniqueValidationRule : IValidationRule
    {
        private IPipelineAttributeNamesProvider _attributeNamesProvider;
        private ICubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private IPipelineHierarchyNamesProvider _hierarchyNamesProvider;

        public HierarchyNameUniqueValidationRule(IValidationContext validationContext, IPipelineAttributeNamesProvider attributeNamesProvider, ICubeIdentifiersGenerator cubeIdentifiersGenerator, IPipelineHierarchyNamesProvider hierarchyNamesProvider)
        {
            _attributeNamesProvider = attributeNamesProvider;
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _hierarchyNamesProvider = hierarchyNamesProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.DuplicateHierarchyNames;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.HierarchyAnalytics.Name.DefaultCultureValue);

        public bool? Validate()
        {
            var pipeline = ValidationContext.Pipeline;
            var hierarchyAnalytics = ValidationContext.HierarchyAnalytics;

            // Unlike HierarchyNotEnoughLevelsValidationRule, this also gives null for a disabled
            // hierarchy.
            if (AnalyticsDisabled(pipeline, hierarchyAnalytics))
            {
                return null;
            }

            var hierarchyName = _cubeIdentifiersGenerator.GenerateHierarchyName(hierarchyAnalytics);
            // A clash gives false, which raises the error.
            return !HasNameClash(hierarchyName);
        }

        private static bool AnalyticsDisabled(IPipeline pipeline, IHierarchyAnalytics analytics)
        {
            return !pipeline.Analytics.DimensionEnabled || !analytics.Enabled;
        }

        /// <summary>
        /// Counts every case-insensitive match across both name lists. For the name "DATE" with the
        /// names "Date" and "date" present, the count is 2, so there is a clash. One or zero
        /// matches means no clash.
        /// </summary>
        private bool HasNameClash(string hierarchyName)
        {
            return _attributeNamesProvider.GetAttributeNames().Concat(_hierarchyNamesProvider.GetHierarchyNames())
                .Count(name => name.Equals(hierarchyName, StringComparison.OrdinalIgnoreCase)) > 1;
        }
    }
}
