/*
 * Chooses attachment generators for a given User. It checks whether a generator exists for a
 * resource and format, and lists a resource's supported formats. It returns a generator for an
 * exact format or from a format hint, and lists all generators matching given resource properties.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Helpers.Attachments;

public interface IResourceAttachmentDispatcher
{
    bool HasGenerator(Resource resource, FileFormat fileFormat, User user);

    IEnumerable<FileFormat> SupportedFormats(Resource resource, User user);

    IAttachmentGenerator GetSpecificGenerator(Resource resource, FileFormat fileFormat, User user);
    IAttachmentGenerator GetGenerator(Resource resource, FileFormat fileFormatHint, User user);
    IEnumerable<IAttachmentGenerator> GetGeneratorsFor(ResourceProperties properties, User user);
}
