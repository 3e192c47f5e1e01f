/*
 * Registered as a single instance behind IContentSource. It supplies fixed paths for the shared
 * Web.Core content.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Services;

namespace Pelvazo.Web.Core
{
    [SingleInstance(As = new []{typeof(IContentSource)})]
    public class WebCoreContentSource : IContentSource
    {
        public string BasePath
        {
            get
            {
                return "SharedSource/Web.Core";
            }
        }

        public string RuntimePath
        {
            get
            {
                // The runtime path is the base path with "Content/" in front, so the two strings
                // describe one folder.
                return "Content/SharedSource/Web.Core";
            }
        }
    }
}
