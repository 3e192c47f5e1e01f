/*
 * Two calendar kinds, with Regular at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SCalendarType
    {
        Regular,
        Fiscal
    }
}
