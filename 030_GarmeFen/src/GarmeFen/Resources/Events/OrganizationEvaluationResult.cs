/*
 * Pairs an organization's name with the results of its evaluated actions.
 */
using System.Collections.Generic;

namespace GarmeFen.Resources.Events;

public class OrganizationEvaluationResult
{
    public IEnumerable<ActionResult> ActionResults { get; set; }

    public string OrganizationName { get; set; }
}
