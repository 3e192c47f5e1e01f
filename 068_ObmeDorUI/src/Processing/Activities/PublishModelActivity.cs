/*
 * Child activity for model publishing, named "Publish Model" under its parent.
 */
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Processing.Activities
{
	public class PublishModelActivity : ParentedActivity
	{
		public PublishModelActivity(IParentActivity parent) : base(parent)
		{
		}

		protected override string PartialName => "Publish Model";
	}
}
