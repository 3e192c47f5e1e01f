/*
 * Internal list of the options a pipeline schema column summary can show.
 */
namespace ObmeDor.UI.Models.Pipeline
{
    internal enum PipelineSchemaColumnSummaryOption
    {
        DataType = 0,

        PrimaryKey = 1,

        AttributeEnabled = 2,

        MeasureEnabled = 3,
    }
}
