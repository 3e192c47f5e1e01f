/*
 * Exposes an Import's cube and model-server mappings and builds them on first access through the
 * two injected factories. Both getters call EnsureInitialized, which populates the Import only
 * while its CubeMappingSet is null, so later reads reuse the same set. Mapping a model server and
 * dropping schema remappings for a changed connection are passed straight to the Import, without
 * initializing first.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query;
namespace GarmeFen.Resources.ImportExport
{
	public class ImportCubeMappingProvider : ICubeMappingProvider
	{
		private IImportCubeMappingSetFactory _cubeMappingSetFactory;

		private IModelServerMappingSetFactory _modelServerMappingSetFactory;

		private readonly Import _import;

		public Guid ParentId => _import.ParentId;

		public CubeMappingSet CubeMappingSet
		{
			get
			{
				EnsureInitialized();
				return _import.CubeMappingSet;
			}
		}

		public IReadOnlyCollection<ModelServerMapping> ModelServerMappings
		{
			get
			{
				EnsureInitialized();
				return _import.ModelServerMappings.Mappings;
			}
		}

		public ImportCubeMappingProvider(IImportCubeMappingSetFactory cubeMappingSetFactory, IModelServerMappingSetFactory modelServerMappingSetFactory, Import import)
		{
			_cubeMappingSetFactory = cubeMappingSetFactory;
			_modelServerMappingSetFactory = modelServerMappingSetFactory;
			// Only the Import is required; the factories are needed only if the mappings have not
			// been populated yet.
			_import = import ?? throw new ArgumentNullException("import");
		}

		public void MapModelServer(Guid modelId, Guid modelServerId, IResourceRepository resourceRepository)
		{
			_import.ModelServerMappings.MapServer(modelId, modelServerId, resourceRepository);
		}

		public void NotifyConnectionChanged(ConnectionKey connectionKey)
		{
			_import.SchemaRemapForest.RemoveMappingsForConnection(connectionKey);
		}

		private void EnsureInitialized()
		{
			if (_import.CubeMappingSet == null)
			{
				_import.PopulateCubeMappings(_cubeMappingSetFactory, _modelServerMappingSetFactory);
			}
		}
	}
}
