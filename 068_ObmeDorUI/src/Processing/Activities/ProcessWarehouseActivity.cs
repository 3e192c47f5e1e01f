/*
 * Warehouse-processing child activity that is also a parent. It creates materialize-source and
 * materialize-result activities with itself as their parent. It passes its own parent's inherited
 * details straight through, so those grandchildren report the model-level details.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Processing.Activities
{
	public class ProcessWarehouseActivity : ParentedActivity, IParentActivity
	{
		private readonly IParentActivity _parent;

		public ProcessWarehouseActivity(IParentActivity parent) : base(parent)
		{
			_parent = parent;
		}

		public MaterializePipelineSourceActivity CreateMaterializePipelineSourceActivity(
			IMaterializeSourceJob materializeSourceJob)
		{
			return new MaterializePipelineSourceActivity(this, materializeSourceJob);
		}

		public MaterializePipelineResultActivity CreateMaterializePipelineResultActivity(
			IPipeline pipeline)
		{
			return new MaterializePipelineResultActivity(this, pipeline);
		}

		protected override string PartialName => "Process Warehouse";

		/// <summary>
		/// This delegates on each read rather than copying, so it reflects whatever the parent
		/// returns at that moment.
		/// </summary>
		public System.Collections.Generic.IReadOnlyList<IActivityDetail> InheritedDetails =>
			_parent.InheritedDetails;
	}
}
