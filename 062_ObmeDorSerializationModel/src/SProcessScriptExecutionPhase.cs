/*
 * Two script phases, with Structure at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SProcessScriptExecutionPhase
    {
        Structure,
        Data
    }
}
