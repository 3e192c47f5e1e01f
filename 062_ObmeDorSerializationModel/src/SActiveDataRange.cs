/*
 * Nine ranges with implicit values 0 to 8, so Inactive is the default and AllActive is 8.
 */
namespace ObmeDor.SerializationModel
{
    public enum SActiveDataRange
    {
        Inactive,
        OneMonth,
        ThreeMonths,
        SixMonths,
        OneYear,
        TwoYears,
        FiveYears,
        TenYears,
        AllActive
    }
}
