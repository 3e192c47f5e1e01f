using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// Raw XML access that skips object materialisation.
    /// </summary>
    public interface IResourceXmlProvider
    {
        /// <summary>
        /// Gets a resource as Xml
        /// </summary>
        XElement GetResourceXml(Guid resourceId, bool includeDeleted = true);

        /// <summary>
        /// Gets resources, which children of the given parent, as Xml
        /// </summary>
        IEnumerable<XElement> GetChildResourceXml(Guid parentResourceId, bool includeDeleted = true);
    }
}
