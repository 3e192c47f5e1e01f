/*
 * Looks up attachment generators without a User argument, unlike IResourceAttachmentDispatcher. It
 * checks or lists formats, and fetches a generator by exact format or by format hint. It can also
 * list generators for given properties.
 */
using System.Collections.Generic;
using GarmeFen.Resources;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Helpers.Attachments;

public interface IInsecureResourceAttachmentDispatcher
{
    bool HasGenerator(Resource resource, FileFormat fileFormat);

    IEnumerable<FileFormat> SupportedFormats(Resource resource);

    IAttachmentGenerator GetSpecificGenerator(Resource resource, FileFormat fileFormat);
    IAttachmentGenerator GetGenerator(Resource resource, FileFormat fileFormatHint);
    IEnumerable<IAttachmentGenerator> GetGeneratorsFor(ResourceProperties properties);
}
