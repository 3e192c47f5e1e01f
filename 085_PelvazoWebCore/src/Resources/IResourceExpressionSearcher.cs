/*
 * Declares a search that returns the properties of the resources matching a string expression.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceExpressionSearcher
    {
        IEnumerable<ResourceProperties> SearchResourceProperties(string expression);
    }
}
