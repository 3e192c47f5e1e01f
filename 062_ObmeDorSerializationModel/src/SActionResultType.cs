/*
 * Three outcome levels numbered 0 to 2 in order, so Failed is the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SActionResultType
    {
        Failed,
        Warning,
        Success
    }
}
