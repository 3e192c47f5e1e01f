/*
 * Internal step that turns a pipeline name into a sanitized database object name.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	internal interface IPipelineNameSanitizer
	{
		IPipelineName CreateSanitizedDatabaseObjectName(IPipelineName name);
	}
}
