/*
 * Two query kinds, with Advanced at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SOpenAIQueryType
    {
        Advanced,
        Simple
    }
}
