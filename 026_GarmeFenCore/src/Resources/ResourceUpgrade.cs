using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Base class for resource upgrade implementations providing default implementations for optional methods.
    /// </summary>
    public abstract class ResourceUpgrade : IResourceUpgrade
    {
        /// <inheritdoc />
        public abstract Version FromVersion { get; }

        /// <inheritdoc />
        public abstract Version ToVersion { get; }

        /// <inheritdoc />
        public abstract ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider);

        /// <inheritdoc />
        public virtual ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger) => throw new NotImplementedException();

        /// <inheritdoc />
        public virtual IEnumerable<VersionSpecificResource> Prerequisites => Enumerable.Empty<VersionSpecificResource>();

        /// <inheritdoc />
        public virtual IEnumerable<VersionSpecificResource> NewResources => Enumerable.Empty<VersionSpecificResource>();
    }
}
