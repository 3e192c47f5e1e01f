/*
 * Creates an ImportCubeMappingProvider for a given Import.
 */
namespace GarmeFen.Resources.ImportExport
{
    public interface IImportCubeMappingProviderFactory
    {
        ImportCubeMappingProvider CreateProvider(Import import);
    }
}
