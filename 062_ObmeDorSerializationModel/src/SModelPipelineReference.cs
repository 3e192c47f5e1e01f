/*
 * Pairs a model reference with a pipeline reference as settable properties.
 */
namespace ObmeDor.SerializationModel
{
    public class SModelPipelineReference
    {
        public SModelReference ModelReference { get; set; }
        public SPipelineReference PipelineReference { get; set; }
    }
}
