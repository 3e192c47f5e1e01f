/*
 * Child activity with partial name "Process Cube" and no details of its own.
 */
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Processing.Activities;

namespace ObmeDor.UI.Processing.Activities;

public class ProcessCubeActivity(IParentActivity parent) : ParentedActivity(parent)
{
  protected override string PartialName => "Process Cube";
}
