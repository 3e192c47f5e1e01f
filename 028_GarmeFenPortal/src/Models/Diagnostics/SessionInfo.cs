/*
 * Immutable record of the organization, user and session that a diagnostics package belongs to.
 */
using System;

namespace GarmeFen.Portal.Models.Diagnostics;

public record SessionInfo(
    Guid OrganizationId,
    string OrganizationName,
    string UserId,
    string SessionId);
