/*
 * Lists primitive types numbered by order, from Boolean as 0 to Binary as 6.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
    public enum SPrimitiveType
    {
        Boolean, 
        Integer,
        Numeric,
        String, 
        Date,
        DateTime, 
        Binary
    }
}
