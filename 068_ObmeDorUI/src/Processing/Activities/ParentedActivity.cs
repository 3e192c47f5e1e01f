/*
 * Base for activities nested under a parent. The user is taken from the parent, and a parent named
 * "Process" with partial name "Process Cube" gives "Process/Process Cube". Details list the parent
 * id, then the parent's inherited details, then the subclass's own, which default to empty.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Processing.Activities;

public abstract class ParentedActivity(IParentActivity parentActivity) : Activity
{
  private IParentActivity parentActivity = parentActivity;

  public override User User => parentActivity.User;

  public override string Name => $"{parentActivity.Name}/{PartialName}";

  public override IReadOnlyList<IActivityDetail> Details =>
    new List<IActivityDetail>
    {
      new ActivityDetail("Parent Activity Id", parentActivity.Id.ToString()),
    }
    .Concat(parentActivity.InheritedDetails)
    .Concat(this.PartialDetails)
    .ToList();

  protected abstract string PartialName { get; }

  protected virtual IReadOnlyList<IActivityDetail> PartialDetails => [];
}
