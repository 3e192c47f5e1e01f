/*
 * Child activity for running a process script, named "Process Script" under whatever parent it is
 * given.
 */
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Processing.Activities
{
	public class ProcessScriptActivity : ParentedActivity
	{
		public ProcessScriptActivity(IParentActivity parent) : base(parent)
		{
		}

		protected override string PartialName => "Process Script";
	}
}
