/*
 * Builds the process configuration used when only roles are published. The first two flags are
 * true and all other flags are false. The load type is fixed to a full refresh, and the pipeline,
 * script, data source and company lists are all empty. Only the two parallelism limits are copied
 * from the given options.
 */
using System;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;

using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.Processing
{
	[SingleInstance(As = new[] { typeof(IPublishRolesProcessConfigurationFactory) })]
	public class PublishRolesProcessConfigurationFactory : IPublishRolesProcessConfigurationFactory
	{
		public ModelProcessConfiguration Create(ModelProcessOptions modelProcessOptions)
		{
			// The arguments are positional, so their order must match the
			// ModelProcessConfiguration constructor. A change in that constructor's parameter
			// order would silently alter this configuration without a compile error wherever the
			// types still line up.
			return new ModelProcessConfiguration(
				true,
				true,
				false,
				false,
				false,
				false,
				false,
				false,
				false,
				false,
				Core.IncrementalLoad.ProcessDataLoadType.FullRefresh,
				modelProcessOptions.MaxParallelMaterializeResult,
				modelProcessOptions.MaxParallelMaterializeSource,
				Array.Empty<DomainObjectId>(),
				false,
				Array.Empty<ProcessScriptId>(),
				false,
				Array.Empty<DomainObjectId>(),
				false,
				Array.Empty<CompanyValue>(),
				false,
				false,
				false
			);
		}
	}
}
