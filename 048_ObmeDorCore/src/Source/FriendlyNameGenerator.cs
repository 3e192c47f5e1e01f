/*
 * Produces a display name for a source column from its caption, falling back to the physical name.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.Source
{
    [SingleInstance(As = new[] { typeof(IFriendlyNameGenerator) })]
    public class FriendlyNameGenerator : IFriendlyNameGenerator
    {
        public string GetFriendlyName(SourceSchemaColumn objectWithCaptionAndName)
        {
            return GetFriendlyName( objectWithCaptionAndName.Name, objectWithCaptionAndName.Caption);
        }

        public string GetFriendlyName(string name, string caption)
        {
            // Only a null caption triggers the fallback; an empty caption is returned as it is.
            return caption ?? name;
        }
    }
}
