/*
 * Adds per-user permission checks to an inner dispatcher that picks attachment generators. Each
 * format may require a permission, granted through the resource policy's organization. Queries
 * filter out formats the user may not use, while lookups throw.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Helpers.Attachments
{
    [InstancePerDependency(As = new[] { typeof(IResourceAttachmentDispatcher) })]
    public class ResourceAttachmentDispatcher : IResourceAttachmentDispatcher
    {
        private readonly IInsecureResourceAttachmentDispatcher inner;
        private readonly ISecurityService securityService;

        public ResourceAttachmentDispatcher(IInsecureResourceAttachmentDispatcher inner, ISecurityService securityService)
        {
            this.inner = inner;
            this.securityService = securityService;
        }

        public bool HasGenerator(Resource resource, FileFormat fileFormat, User user)
            => CanGenerateFileFormat(resource.Properties, fileFormat, user) && inner.HasGenerator(resource, fileFormat);

        public IEnumerable<FileFormat> SupportedFormats(Resource resource, User user)
            => inner.SupportedFormats(resource).Where(format => CanGenerateFileFormat(resource.Properties, format, user));

        public IAttachmentGenerator GetSpecificGenerator(Resource resource, FileFormat fileFormat, User user)
        {
            // Permission is checked against the format of the generator actually returned, which
            // may differ from the one asked for.
            var generator = inner.GetSpecificGenerator(resource, fileFormat);
            if (!CanGenerateFileFormat(resource.Properties, generator.Format, user))
            {
                throw new InsufficientPermissionToDownloadAsFileFormatException(generator.Format);
            }
            return generator;
        }

        public IAttachmentGenerator GetGenerator(Resource resource, FileFormat fileFormatHint, User user)
        {
            // The hint can resolve to a different generator, for example a fallback. The check
            // uses that generator's format, so a permitted hint cannot yield a forbidden format.
            var generator = inner.GetGenerator(resource, fileFormatHint);
            if (!CanGenerateFileFormat(resource.Properties, generator.Format, user))
            {
                throw new InsufficientPermissionToDownloadAsFileFormatException(generator.Format);
            }
            return generator;
        }

        public IEnumerable<IAttachmentGenerator> GetGeneratorsFor(ResourceProperties properties, User user)
            => inner.GetGeneratorsFor(properties).Where(generator => CanGenerateFileFormat(properties, generator.Format, user));

        private bool CanGenerateFileFormat(ResourceProperties properties, FileFormat fileFormat, User user)
        {
            // Formats with no required permission are allowed even when the resource has no policy
            // or organization.
            var requiredPermission = Permissions.GetRequiredPermission(fileFormat);
            if (requiredPermission == null)
            {
                return true;
            }
            var organization = properties?.Policy.Value?.Organization.Value;
            // When a permission is required, null properties, policy or organization all mean
            // denial.
            return organization != null && securityService.CanPerform(organization, requiredPermission, user);
        }
    }
}
