using System.Threading.Tasks;

namespace ObmeDor.UI.Validation
{
    /// <summary>
    /// One rule set's validation of the view's resource, run in the background for a validation
    /// run (ValidationAutofacExtensions.RegisterResourceRuleSet adds one a rule set;
    /// ViewStateValidationManager runs them all).
    /// </summary>
    public interface IBackgroundValidation
    {
        Task Run(ValidationRun validationRun);
    }
}
