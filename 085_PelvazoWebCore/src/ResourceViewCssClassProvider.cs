/*
 * Builds a CSS class name by appending "View" to a resource's type name, so a resource and its
 * view get the same class.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public class ResourceViewCssClassProvider : IResourceViewCssClassProvider
    {
        public string GetClass(Resource resource)
        {
            return ViewClass(resource.ResourceTypeName);
        }

        public string GetClass(IResourceView view)
        {
            return ViewClass(view.ResourceTypeName());
        }

        private static string ViewClass(string resourceTypeName)
        {
            // A type name "Report" gives "ReportView". A null name gives just "View", because
            // concatenation treats null as empty.
            return resourceTypeName + "View";
        }
    }
}
