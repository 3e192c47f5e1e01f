/*
 * Carries a client's user-settings update; the working date and homepage id may be null, while the
 * organization id is required.
 */
using System;
using Pelvazo.Attributes;
using NodaTime;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record UpdateUserSettingsRequest(
        string EmailAddress, 
        LocalDate? WorkingDate, 
        string ContentCultureCode, 
        string FormatCultureCode, 
        Guid? HomepageResourceId, 
        Guid OrganizationId
    );
}
