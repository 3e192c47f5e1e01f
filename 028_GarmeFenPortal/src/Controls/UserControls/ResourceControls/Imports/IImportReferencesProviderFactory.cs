/*
 * Creates the ImportReferencesProvider that supplies reference data for a given import.
 */
using GarmeFen.Resources.ImportExport;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public interface IImportReferencesProviderFactory
    {
        ImportReferencesProvider CreateProvider(Import import);
    }
}
