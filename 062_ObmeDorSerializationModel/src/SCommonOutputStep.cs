/*
 * Step with optional SCdmSettings: a template reference and column mappings.
 */
namespace ObmeDor.SerializationModel
{
    public class SCommonOutputStep : SStep
    {
        public SCdmSettings? CdmSettings { get; set; }
    }
}
