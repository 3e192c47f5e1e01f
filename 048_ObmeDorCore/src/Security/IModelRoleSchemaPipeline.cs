/*
 * Links a schema pipeline id to the pipeline reference it holds.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleSchemaPipeline
	{
		Guid Id { get; }
		IPipelineReference Pipeline { get; }
	}
}
