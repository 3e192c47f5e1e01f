/*
 * Hydrates SqlStatementSettings into IHydratedSqlStatementSettings, given a pipeline reference
 * factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ISqlStatementSettingsHydrater
    {
        IHydratedSqlStatementSettings Hydrate(SqlStatementSettings settings, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
