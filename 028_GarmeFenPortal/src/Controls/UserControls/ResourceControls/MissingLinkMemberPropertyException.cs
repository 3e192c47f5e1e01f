/*
 * Exception whose message names the member property and hierarchy searched when a link attribute's
 * member property cannot be found.
 */
using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public class MissingLinkMemberPropertyException : Exception
{
    public MissingLinkMemberPropertyException(string memberName, string hierarchy) : base($"Could not find member property '{memberName}' for link attribute in hierarchy '{hierarchy}'")
    {
    }
}
