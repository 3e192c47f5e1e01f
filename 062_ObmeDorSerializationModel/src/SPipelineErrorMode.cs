/*
 * Two error modes, with Fail at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SPipelineErrorMode
    {
        Fail,
        Continue
    }
}
