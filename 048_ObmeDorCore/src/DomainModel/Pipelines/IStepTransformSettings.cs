/*
 * Lists the warehouse transform settings that come from one step.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IStepTransformSettings
	{
		IEnumerable<IWarehouseTransformSettings> TransformSettings(IStepState step);
	}
}
