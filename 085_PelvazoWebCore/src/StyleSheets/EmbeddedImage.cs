/*
 * Pairs an assembly with the name of an image resource embedded in it. Both values are set only in
 * the constructor.
 */
using System.Reflection;

namespace Pelvazo.Web.Core.StyleSheets
{
    public class EmbeddedImage
    {
        public EmbeddedImage(Assembly assembly, string resourceName)
        {
            Assembly = assembly;
            ResourceName = resourceName;
        }

        public Assembly Assembly { get; private set; }
        public string ResourceName { get; private set; }
    }
}
