/*
 * Two picklist value kinds, with String at 0 as the default.
 */
namespace ObmeDor.SerializationModel;

public enum SPicklistType
{
    String,
    Integer
}
