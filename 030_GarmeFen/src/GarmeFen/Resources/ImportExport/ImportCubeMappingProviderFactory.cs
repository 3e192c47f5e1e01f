/*
 * Hands its two mapping-set factories to each new ImportCubeMappingProvider. Every call creates a
 * fresh provider for the given Import, and all of them share the same factories.
 */
namespace GarmeFen.Resources.ImportExport
{
	public class ImportCubeMappingProviderFactory : IImportCubeMappingProviderFactory
	{
		private IImportCubeMappingSetFactory _cubeMappingSetFactory;

		private IModelServerMappingSetFactory _modelServerMappingSetFactory;

		public ImportCubeMappingProviderFactory(IImportCubeMappingSetFactory cubeMappingSetFactory, IModelServerMappingSetFactory modelServerMappingSetFactory)
		{
			_cubeMappingSetFactory = cubeMappingSetFactory;
			_modelServerMappingSetFactory = modelServerMappingSetFactory;
		}

		public ImportCubeMappingProvider CreateProvider(Import import)
		{
			return new ImportCubeMappingProvider(_cubeMappingSetFactory, _modelServerMappingSetFactory, import);
		}
	}
}
