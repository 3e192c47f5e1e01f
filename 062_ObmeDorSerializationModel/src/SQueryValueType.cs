/*
 * Two value kinds, with Literal at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SQueryValueType  
    {
        Literal,
        Column
    }
}
