/*
 * A factory registered as a single instance hands out one ImportReferencesProvider per import.
 * Each provider shares the factory's type-info manager and system-resource provider. Its base
 * class gets its resource list from the import's references.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    /// <summary>
    /// Because the factory is a single instance, the two injected services are shared by every
    /// provider it creates.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IImportReferencesProviderFactory) })]
    public class ImportReferencesProviderFactory : IImportReferencesProviderFactory
    {
        private readonly IResourceTypeInfoManager _resourceTypeInfoManager;
        private readonly ISystemResourceProvider _systemResourceProvider;

        public ImportReferencesProviderFactory(
            IResourceTypeInfoManager resourceTypeInfoManager, 
            ISystemResourceProvider systemResourceProvider)
        {
            _resourceTypeInfoManager = resourceTypeInfoManager;
            _systemResourceProvider = systemResourceProvider;
        }

        public ImportReferencesProvider CreateProvider(GarmeFen.Resources.ImportExport.Import import)
        {
            return new ImportReferencesProvider(
                import, 
                _resourceTypeInfoManager, 
                _systemResourceProvider);
        }
        
    }

    public class ImportReferencesProvider : ReferencesProviderBase
    {
        private readonly GarmeFen.Resources.ImportExport.Import _import;

        public ImportReferencesProvider(
            GarmeFen.Resources.ImportExport.Import import, 
            IResourceTypeInfoManager resourceTypeInfoManager,
            ISystemResourceProvider systemResourceProvider)
            : base(resourceTypeInfoManager, systemResourceProvider)
        {
            _import = import;
        }
        protected override IEnumerable<Resource> AllResources
        {
            get
            {
                // Each reference's ResourceForWrite is passed through Maybe and the results are
                // flattened. References for which Maybe yields nothing contribute no resource.
                return _import.References.SelectMany(reference => reference.ResourceForWrite.Maybe());
            }
        } 
    }
}
