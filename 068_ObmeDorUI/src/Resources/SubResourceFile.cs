/*
 * Describes a stored file that lives as child blob resources under a containing resource. On first
 * use it searches the containing resource's children for blob resources and keeps that list. It
 * then loads the content blob from ContentProperties. Each of the two lookups runs at most once
 * per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources
{
    /// <inheritdoc />
    public class SubResourceFile : ISubResourceFile, IResourceStoredFileDescriptor
    {
        private readonly IResource _containingResource;

        private readonly IInsecureResourceService _insecureResourceService;

        private readonly Lazy<Blob> _getContentLazy;

        private readonly Lazy<IReadOnlyList<ResourceProperties>> _getChildPropertiesLazy;

        /// <inheritdoc />
        public SubResourceFile(IResource containingResource, IInsecureResourceService insecureResourceService)
        {
            _containingResource = containingResource;
            _insecureResourceService = insecureResourceService;

            // Lazy defers both searches until a property is first read.
            _getContentLazy = new Lazy<Blob>(GetChildBlob);
            _getChildPropertiesLazy = new Lazy<IReadOnlyList<ResourceProperties>>(GetAllChildBlobProperties);
        }

        /// <inheritdoc />
        public Blob Content
        {
            get { return _getContentLazy.Value; }
        }

        /// <inheritdoc />
        public ResourceProperties ContentProperties
        {
            // Loading Content also reads this, so the first Content access triggers the child
            // search as well.
            get { return _getChildPropertiesLazy.Value.SingleOrDefaultIfMore(); }
        }

        /// <inheritdoc />
        public bool AmbiguousSubResource
        {
            // This is true when two or more child blobs were found; for example, a list of two
            // gives true, and one or none gives false.
            get { return _getChildPropertiesLazy.Value.Skip(1).Any(); }
        }

        private Blob GetChildBlob()
        {
            return ContentProperties.Safe(properties => ContextualResourceService.GetForRead<Blob>(_insecureResourceService, properties.Id));
        }

        private IReadOnlyList<ResourceProperties> GetAllChildBlobProperties()
        {
            return _insecureResourceService.SearchChildResourcePropertiesDerivingFromType<Blob>(_containingResource.Id).ToList();
        }
    }
}
