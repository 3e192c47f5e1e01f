/*
 * Wraps a sequence of principal models for display. The constructor keeps the reference it is
 * given and does not enumerate the sequence.
 */
using GarmeFen.Core.Security.Diagnostics;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Diagnostics;

public class PrincipalListModel
{
    public PrincipalListModel(
        IEnumerable<PrincipalModel> principals)
    {
        Principals = principals;
    }

    public IEnumerable<PrincipalModel>
        Principals { get; set; }
}
