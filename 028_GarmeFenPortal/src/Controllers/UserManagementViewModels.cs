/*
 * Records for the user management view, each marked UsedInTypeScript. UserProfilesViewModel holds
 * the license-limited counts, a nested UsersCountViewModel, the profile list, the available role
 * names and the time the license user type was last updated.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

/// <param name="PartnersCount">null: unrestricted</param>
[UsedInTypeScript]
public record UserProfilesViewModel(int? PartnersCount,
                                    UsersCountViewModel UsersCount,
                                    int? DesignersCount,
                                    int? ConsumersCount,
                                    IEnumerable<ProfileViewModel> Profiles,
                                    IEnumerable<string> AvailableRoles,
                                    DateTime LicenseUserTypeLastUpdateTime);

[UsedInTypeScript]
public record UsersCountViewModel(int Total, int DesignersCount);

/// <summary>
/// Roles holds several names per profile, while LicenseUserType is a single string.
/// </summary>
[UsedInTypeScript]
public record ProfileViewModel(Guid Id,
                               string FullName,
                               string Email,
                               string OrganizationName,
                               IEnumerable<string> Roles,
                               string LicenseUserType);
