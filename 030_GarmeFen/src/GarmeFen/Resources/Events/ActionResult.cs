/*
 * Holds the outcome of running one action: which resource it was and the results of the conditions
 * it checked.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Resources.Events;

public class ActionResult
{
    private readonly IList<IConditionResult> _conditionResults;

    public ActionResult(IAction action)
    {
        // Only resource-backed actions get a path; for any other IAction, ActionResource stays
        // null.
        if (action is Resource resource)
        {
            ActionResource = resource.NameConflictFolderPath;
        }
        // Starts empty; callers fill it through ConditionResults.
        _conditionResults = new List<IConditionResult>();
    }

    public string ActionResource { get; set; }

    public IList<IConditionResult> ConditionResults
    {
        get { return _conditionResults; }
    }
}
