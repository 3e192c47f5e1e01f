/*
 * Exception with a fixed message saying the common pipeline definition resource was not found; it
 * takes no arguments.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class CommonPipelineDefinitionResourceNotFoundException : Exception
	{
		public CommonPipelineDefinitionResourceNotFoundException()
			: base("The common pipeline definition resource was not found. It may have been deleted.")
		{
		}
	}
}
