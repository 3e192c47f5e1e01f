/*
 * The members are in alphabetical order. BigInt has value zero and is the default, and inserting a
 * member shifts the values after it.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum CubeDataType
    {
        BigInt,
        Boolean,
        Currency,
        Date,
        Double,
        Inherited,
        Integer,
        Single,
        SmallInt,
        TinyInt,
        UnsignedBigInt,
        UnsignedInt,
        UnsignedSmallInt,
        UnsignedTinyInt,
        WChar
    }
}
