/*
 * Attachment generator with one FileFormat, a support check on ResourceProperties, and Create
 * turning a Resource into an IFile.
 */
using Pelvazo.Attributes;
using GarmeFen.Resources;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Helpers.Attachments;

[RegisterAllImplementations]
public interface IAttachmentGenerator
{
    IFile Create(Resource resource);
    FileFormat Format { get; }

    bool SupportsResource(ResourceProperties properties);
}
