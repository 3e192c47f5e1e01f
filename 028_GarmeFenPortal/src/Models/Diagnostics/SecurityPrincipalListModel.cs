/*
 * Wraps a sequence of security principals. The reference is stored exactly as passed, so any
 * enumeration happens later, in whatever reads Principals.
 */
using GarmeFen.Core.Security;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Diagnostics;

public class SecurityPrincipalListModel
{
    public SecurityPrincipalListModel(
        IEnumerable<SecurityPrincipal> principals)
    {
        Principals = principals;
    }

    public IEnumerable<SecurityPrincipal>
        Principals { get; set; }
}
