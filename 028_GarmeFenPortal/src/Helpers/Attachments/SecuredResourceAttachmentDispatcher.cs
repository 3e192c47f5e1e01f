/*
 * Wraps another attachment dispatcher and hides or rejects file formats the user may not download.
 * Each public method delegates to the wrapped dispatcher, then passes the format through
 * CanGenerateFileFormat. Methods that return lists or a yes/no answer drop denied formats quietly,
 * while methods that return a single generator throw instead. A format with no required permission
 * is open to everyone. Otherwise the user needs that permission on the organization named by the
 * resource's policy.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.Attachments
{
    public class SecuredResourceAttachmentDispatcher : IResourceAttachmentDispatcher
    {

        private readonly IResourceAttachmentDispatcher inner;

        private readonly ISecurityService securityService;

        public SecuredResourceAttachmentDispatcher(IResourceAttachmentDispatcher inner, ISecurityService securityService)
        {
            this.inner = inner;
            this.securityService = securityService;
        }

        public bool HasGenerator(Resource resource, FileFormat fileFormat, User user)
        {
            // The permission check runs first, so a denied format returns false without consulting
            // the wrapped dispatcher.
            if (!CanGenerateFileFormat(resource.Properties, fileFormat, user))
            {
                return false;
            }

            return inner.HasGenerator(resource, fileFormat, user);
        }

        public IEnumerable<FileFormat> SupportedFormats(Resource resource, User user)
        {
            return inner.SupportedFormats(resource, user)
                .Where(format => CanGenerateFileFormat(resource.Properties, format, user));
        }

        public IAttachmentGenerator GetSpecificGenerator(Resource resource, FileFormat fileFormat, User user)
        {
            var generator =  inner.GetSpecificGenerator(resource, fileFormat, user);
            // The check uses the format of the generator actually returned, not the requested one.
            if (!CanGenerateFileFormat(resource.Properties, generator.Format, user))
            {
                throw new InsufficientPermissionToDownloadAsFileFormatException(generator.Format);
            }
            return generator;
        }

        public IAttachmentGenerator GetGenerator(Resource resource, FileFormat fileFormatHint, User user)
        {
            // The wrapped dispatcher may pick a format other than the hint, so the permission
            // check below uses the returned generator's format.
            var generator = inner.GetGenerator(resource, fileFormatHint, user);

            if (!CanGenerateFileFormat(resource.Properties, generator.Format, user))
            {
                throw new InsufficientPermissionToDownloadAsFileFormatException(generator.Format);
            }

            return generator;
        }

        public IEnumerable<IAttachmentGenerator> GetGeneratorsFor(ResourceProperties properties, User user)
        {
            return inner.GetGeneratorsFor(properties, user)
               .Where(generator => CanGenerateFileFormat(properties, generator.Format, user));
        }

        private bool CanGenerateFileFormat(ResourceProperties properties, FileFormat fileFormat, User user)
        {
            // We use a null requirement to say any user can access it in principle.
            var enumPermission = Permissions.GetRequiredPermission(fileFormat);
            // A null requirement allows the format even when properties or the policy are null.
            if (enumPermission == null)
            {
                return true;
            }

            // Null properties, a null policy value or a null organization leave this null, and the
            // format is then denied.
            var organization = properties?.Policy.Value?.Organization.Value;
            return (organization is not null) && this.securityService.CanPerform(organization, enumPermission, user);
        }

    }

}
