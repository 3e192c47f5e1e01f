/*
 * Declares lookup of the properties of child resources under a resource id.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Helper;

public interface IChildResourcePropertiesProvider{
    IEnumerable<ResourceProperties> GetChildResourceProperties(System.Guid resourceId);
}
