/*
 * Fallback generator that accepts every resource and reports Format.None. Create returns null, so
 * callers must handle a missing file.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Helpers.Attachments
{
    [SingleInstance(As = new[] { typeof(IAttachmentGenerator) })]
    public class EmptyAttachmentGenerator : IAttachmentGenerator
    {
        public IFile Create(Resource resource)
        {
            return null;
        }

        public bool SupportsResource(ResourceProperties properties)
        {
            return true;
        }

        public FileFormat Format => FileFormat.None;
    }
}
