/*
 * Supplies the DAX measure's name as the display name that the inherited empty-name check
 * inspects, and reports failures under the DAX measure code.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class DaxMeasureNameNotEmptyValidationRule : NameNotEmptyValidationRule
{
    public DaxMeasureNameNotEmptyValidationRule(IValidationContext validationContext)
        : base(validationContext)
    {
    }

    public override Enum Code => ValidationCode.DaxMeasureNameEmpty;
    protected override string DisplayName => ValidationContext.DaxMeasureAnalytics.MeasureName;
}
