/*
 * Turns a set of resources into IFile attachments in the requested FileFormat.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.PublicationRules
{
    public interface IPublicationAttachmentGenerator
    {
        IEnumerable<IFile> GenerateAttachments(IEnumerable<Resource> resources, FileFormat format);
    }
}
