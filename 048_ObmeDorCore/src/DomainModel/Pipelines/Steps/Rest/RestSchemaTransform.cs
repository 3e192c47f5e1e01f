/*
 * Computes the table schema after a REST step: the input columns followed by one new column per
 * mapped output of the configured service.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public class RestSchemaTransform : ISchemaTransform
    {
        private RestSettings settings;
        private IRestSchemaProvider restSchemaProvider;

        public RestSchemaTransform(
            RestSettings settings,
            IRestSchemaProvider restSchemaProvider)
        {
            this.settings = settings;
            this.restSchemaProvider = restSchemaProvider;
        }

        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            var columns = new List<IColumn>();

            // Input columns keep their order and come first; REST outputs are appended after them.
            columns.AddRange(inputSchema.Columns.Select(column => column.Clone()));
            columns.AddRange(restSchemaProvider.GetMappedOutputs(settings).Select(CreateColumn));

            return new PipelineTableSchema([.. columns]);
        }

        /// <summary>
        /// Id and name come from the step's output configuration, while the data type always comes
        /// from the service's result output.
        /// </summary>
        private static IColumn CreateColumn(RestOutputMapping output) => 
            new Column(
                output.StepOutputColumn.OutputColumnId,
                output.StepOutputColumn.Name,
                output.ResultOutputColumn.DataType);
    }
}
