/*
 * Holds one diagnostic result: user, group and user-group findings, plus exception and message
 * collections that start out empty rather than null.
 */
using GarmeFen.Core.Security.Diagnostics;
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Diagnostics;

public class ADDiagnostic
{
    public AdUserDiagnostic
        User { get; set; }

    public AdGroupDiagnostic
        Group { get; set; }

    public AdUserGroupDiagnostic
        UserGroup { get; set; }

    public ICollection<Exception>
        Exceptions = new List<Exception>();

    public ICollection<string>
        Messages = new List<string>();
}
