/*
 * Eight primitive types numbered by position, from Boolean at 0 to Picklist at 7.
 */
namespace ObmeDor.SerializationModel
{
    public enum SPrimitiveType
    {
        Boolean,
        Integer,
        Numeric,
        String,
        Date,
        DateTime,
        Binary,
        Picklist
    }
}
