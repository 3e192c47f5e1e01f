/*
 * Moves the model wizard to the named page and can move it back: Execute records the current page
 * before switching to the page parsed from Page, and Revert restores the recorded page.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetModelWizardPageCommand(
    ModelWizardResource modelWizardResource,
    IValidationRunner validationRunner) : ICommand
{
    /// <summary>
    /// Set only by Execute, so Revert needs Execute to have run first.
    /// </summary>
    private ModelWizardPage _previousPage;
    
    public string? Page { get; set; }

    public void Execute()
    {
        validationRunner.RunAndValidate(SetModelWizardPage);
    }
    
    private void SetModelWizardPage()
    {
        _previousPage = modelWizardResource.CurrentPage;
        // Enum.Parse matches names case-sensitively and throws if Page is null or names no wizard
        // page.
        modelWizardResource.CurrentPage = (ModelWizardPage)Enum.Parse(typeof(ModelWizardPage), this.Page!);
    }

    public void Revert()
    {
        validationRunner.RunAndValidate(RestorePreviousModelWizardPage);
    }

    private void RestorePreviousModelWizardPage()
    {
        modelWizardResource.CurrentPage = _previousPage;
    }
}
