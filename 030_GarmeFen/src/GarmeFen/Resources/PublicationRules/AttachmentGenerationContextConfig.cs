/*
 * Groups the security users, recipient caption, cultures and organization that attachment
 * generation is configured with.
 */
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
    public record AttachmentGenerationContextConfig(
        User ResourceSecurity,
        User CubeSecurity,
        string RecipientCaption,
        CultureSet Cultures,
        OrganizationId OrganizationId);
}
