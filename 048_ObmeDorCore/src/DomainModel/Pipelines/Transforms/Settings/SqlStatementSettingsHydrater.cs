/*
 * Wraps SQL statement settings and the caller's pipeline reference factory in
 * HydratedSqlStatementSettings. No other dependencies are needed.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	[SingleInstance(typeof(ISqlStatementSettingsHydrater))]
	public class SqlStatementSettingsHydrater : ISqlStatementSettingsHydrater
	{
		public IHydratedSqlStatementSettings Hydrate(
			SqlStatementSettings settings,
			IPipelineReferenceFactory pipelineReferenceFactory
		)
		{
			return new HydratedSqlStatementSettings(settings, pipelineReferenceFactory);
		}
	}
}
