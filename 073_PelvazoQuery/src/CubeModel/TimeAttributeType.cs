/*
 * Time granularity a cube level can carry; Other is 0, the default.
 */
namespace Pelvazo.Query.CubeModel
{
    public enum TimeAttributeType
    {
        Other,
        Seconds,
        Minutes,
        Hours,
        Date,
        Days,
        Weeks,
        FourWeeks,
        Months,
        Quarters,
        HalfYears,
        Years
    }
}
