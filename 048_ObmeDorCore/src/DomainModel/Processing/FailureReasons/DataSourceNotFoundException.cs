/*
 * Exception for a pipeline that holds no data source; its message shows the pipeline's display
 * name.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using System;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
	public class DataSourceNotFoundException : Exception
	{
		public DataSourceNotFoundException(IPipeline pipeline)
			: base($"Data source not found in pipeline {pipeline.Name.Display}")
		{
		}
	}
}
