/*
 * Derives CSS class names and icon names from the names of embedded image resources. A class name
 * drops the assembly-name prefix and the image extension, is lowercased, has dots and spaces
 * turned into hyphens, and gets the prefix "i-".
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.StyleSheets
{
    public static class ImageClassNameHelper
    {
        private static readonly Regex ImageNameRegex = new Regex(@"(.*)\.(png|svg|gif|jpg)$", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        public static string RemoveExtension(string resourceName)
        {
            // If the name lacks a png, svg, gif or jpg extension, the match fails and
            // Groups[1].Value is an empty string.
            return ImageNameRegex.Match(resourceName).Groups[1].Value;
        }

        public static string RemoveAssemblyName(Assembly assembly, string resourceName)
        {
            // Expects the name to start with the assembly name plus one separator character. A
            // name shorter than that makes Substring throw.
            return resourceName.Substring(assembly.GetName().Name.Length + 1);
        }

        public static string CssClassName(this Assembly assembly, string resourceName)
        {
            return CssClassName(RemoveAssemblyName(assembly, resourceName));
        }

        private static string CssClassName(string resourceName)
        {
            // For example, assembly "Shop.Web" with resource "Shop.Web.Icons.Save Doc.PNG" gives
            // "i-icons-save-doc", because the extension match ignores case.
            return "i-" + RemoveExtension(resourceName).ToLowerInvariant().Replace('.', '-').Replace(' ', '-');
        }

        public static bool IsImage(string resourceName) => ImageNameRegex.IsMatch(resourceName);

        public static string GetImageClassName(this EmbeddedImage embeddedImage)
        {
            return CssClassName(embeddedImage.Assembly, embeddedImage.ResourceName);
        }

        public static string GetIconName(this EmbeddedImage embeddedImage)
        {
            // Takes the segment just before the extension, so "X.Icons.save.png" gives "save".
            return embeddedImage.ResourceName
                .Split('.')
                .SkipLast(1)
                .Last();
        }
    }
}
