using System.Linq;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// Schema generator that inserts DataSupplier columns.
    /// </summary>
    public class DataSupplierSchemaTransform : IStreamSchemaTransform
    {
        private readonly IDataSupplierTransformSchema _dataSupplierTransformSchema;

        /// <summary>
        /// Creates a schema generator that inserts DataSupplier columns.
        /// </summary>
        /// <param name="dataSupplierTransformSchema">The schema to use</param>
        public DataSupplierSchemaTransform(IDataSupplierTransformSchema dataSupplierTransformSchema)
        {
            _dataSupplierTransformSchema = dataSupplierTransformSchema;
        }

        public IPipelineTableSchema StreamGenerateSchema(IPipelineTableSchema input)
        {
            // Must stay in step with the process transform, which appends the same columns in the
            // same order to the rows.
            return new PipelineTableSchema(input.Columns.Concat(_dataSupplierTransformSchema.Columns));
        }
    }
}
