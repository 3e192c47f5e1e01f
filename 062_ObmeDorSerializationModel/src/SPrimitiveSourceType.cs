/*
 * Eleven source primitive types numbered by position, from Boolean at 0 to Guid at 10.
 */
namespace ObmeDor.SerializationModel;

public enum SPrimitiveSourceType
{
    Boolean,
    Long,
    Integer,
    Decimal,
    Double,
    Float,
    String,
    Date,
    DateTime,
    Binary,
    Guid
}
