/*
 * Lists the model wizard pages; the values are implicit and numbered from 0 in declaration order,
 * so reordering or inserting members changes the numbers.
 */
using Pelvazo.Attributes;


namespace ObmeDor.UI.Resources
{
    [JavaScriptEnum("ObmeDor.UI.Wizard")]
    public enum ModelWizardPage
    {
        SourceSelection,
        LiteSolutionLoading,
        SolutionCompatibleSourceSelection,
        SourceConnection,
        SourceConfiguration,
        ModelCreation,
        ModelConfiguration,
        TableSelection,
        ConfigureCalendars
    }
}
