/*
 * Fails with an error when a hierarchy has fewer than two levels. Only disabled dimension
 * analytics give null; a disabled hierarchy is still checked.
 */
namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class HierarchyNotEnoughLevelsValidationRule : IValidationRule
    {
        public HierarchyNotEnoughLevelsValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.HierarchyNotEnoughLevels;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.HierarchyAnalytics.Name.DefaultCultureValue);

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled)
            {
                return null;
            }

            // A hierarchy with one level or none gives false.
            return ValidationContext.HierarchyAnalytics.Levels.Count >= 2;
        }
    }
}
