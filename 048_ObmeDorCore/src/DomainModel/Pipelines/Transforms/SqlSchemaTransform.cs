/*
 * Reports the output schema of a SQL statement step: the schema detected for the statement when
 * settings hold one, otherwise the input schema unchanged, as if the statement passed its columns
 * through.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class SqlSchemaTransform : ISchemaTransform
    {
        private readonly SqlStatementSettings _settings;

        public SqlSchemaTransform(SqlStatementSettings settings)
        {
            _settings = settings;
        }

        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            return ExpectedQueryOutputSchema(inputSchema);
        }

        private IPipelineTableSchema ExpectedQueryOutputSchema(IPipelineTableSchema inputSchema) =>
               _settings.DetectedSchema ?? inputSchema;
    }
}
