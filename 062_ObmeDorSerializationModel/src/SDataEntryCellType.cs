/*
 * Seven cell kinds numbered by position, from String at 0 to Empty at 6.
 */
namespace ObmeDor.SerializationModel
{
    public enum SDataEntryCellType
    {
        String,
        Integer,
        Numeric,
        Date,
        Boolean,
        Incompatible,
        Empty
    }
}
